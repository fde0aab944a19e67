/*
 * Builds the bundle collection from a JSON array of bundle descriptions held in the content
 * buffer, and prefixes each bundle's Url with the provider's path.
 */
using System.Text;
using JsonFx.Json;

namespace SA.Resources.Remote
{   
    public class BundleProvider : SA.Resources.BundleProvider
    {
        public BundleProvider(string remotePath, StringBuilder content) : base(remotePath, content) {}

        public override BundleCollection CreateBundleCollection()
        {
            BundleCollection bundleCollection = new BundleCollection();

            Bundle[] bundles = JsonReader.Deserialize<Bundle[]>(_content.ToString());

            foreach (Bundle bundle in bundles)
            {
                // Init joins the two strings with no separator, so the path must end exactly where
                // the bundle URL continues.
                bundle.Init(_path);
                bundleCollection.Add(bundle);
            }

            return bundleCollection;
        }
    }
}
