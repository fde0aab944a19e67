/*
 * Base for sources that turn a path and manifest text into a BundleCollection.
 */
using System.Text;

namespace SA.Resources
{
    public abstract class BundleProvider
    {
        protected readonly StringBuilder _content;
        protected readonly string _path;

        protected BundleProvider(string remotePath, StringBuilder content)
        {
            _content = content;
            _path = remotePath;
        }

        public abstract BundleCollection CreateBundleCollection();
    }
}
