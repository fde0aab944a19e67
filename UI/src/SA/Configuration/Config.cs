using System.Collections.Generic;
using SA.Network;
using SA.Resources;

namespace SA.Configuration
{
    /// <summary>
    /// The resource loading configuration of this run, filled by InitConfigTask from the
    /// application settings.
    /// </summary>
    public class Config
    {
        private readonly Dictionary<UrlType, string> _urls = new Dictionary<UrlType, string>();

        public static Config Instance { get; private set; }

        public static void SetInstance(Config config)
        {
            Instance = config;
        }

        public ResourceLoaderType ResourceLoaderType { get; set; }

        /// <summary>
        /// Download threads per step of the adaptive bundle queue; never empty.
        /// </summary>
        public List<int> BundleThreadsCount { get; set; }

        /// <summary>
        /// Seconds to wait before each new attempt to load a bundle.
        /// </summary>
        public List<float> BundleAttemptsTime { get; set; }

        public string GetUrl(UrlType urlType)
        {
            string url;
            return _urls.TryGetValue(urlType, out url) ? url : null;
        }

        public void SetUrl(UrlType urlType, string url)
        {
            _urls[urlType] = url;
        }
    }
}
