/*
 * Flags that keep a bundle loaded after its resources are released.
 */
namespace SA.Resources
{
    public class BundleOptions
    {
        public BundleOptions()
        {
        }

        public bool KeepLoaded { get; set; }

        public bool SpriteAtlas { get; set; }
    }
}
