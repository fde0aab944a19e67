using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace SA.Network.WebRequestBridge
{
    /// <summary>
    /// Makes the client's web requests: plain GETs (optionally for a version), form POSTs to the
    /// game's HTTP endpoints, and asset bundle downloads through the download cache.
    /// </summary>
    public class WebRequestFactory
    {
        private static WebRequestFactory _instance;
        private static ICacheProvider _cacheProvider;

        public static WebRequestFactory Instance
        {
            get { return _instance ?? (_instance = new WebRequestFactory()); }
        }

        /// <summary>
        /// The download cache, a folder under the persistent data path.
        /// </summary>
        public static ICacheProvider CacheProvider
        {
            get
            {
                return _cacheProvider ?? (_cacheProvider =
                    new FileCacheProvider(Path.Combine(Application.persistentDataPath, "WebCache")));
            }
            set { _cacheProvider = value; }
        }

        public WebRequestBase CreateWebRequest(string url)
        {
            return new WebRequestBase(url, "GET", null, null, null);
        }

        /// <summary>
        /// The version is sent as the query parameter v, so caches keep versions apart.
        /// </summary>
        public WebRequestBase CreateWebRequest(string url, int version)
        {
            return CreateWebRequest(AddQuery(url, "v", version.ToString()));
        }

        /// <summary>
        /// A POST of the fields as an url-encoded form.
        /// </summary>
        public WebRequestBase CreateWebRequest(string url, IHttpRequestHelper helper, List<IHttpField> fields,
            UrlRequestHeader[] headers)
        {
            var form = string.Join("&", (fields ?? new List<IHttpField>())
                .Select(field => System.Uri.EscapeDataString(field.Name) + "=" +
                                 System.Uri.EscapeDataString(field.ContentToString() ?? string.Empty)));
            return new WebRequestBase(url, "POST", Encoding.UTF8.GetBytes(form), "application/x-www-form-urlencoded",
                headers);
        }

        public WebRequestBase CreateBundleRequest(string url, int version)
        {
            return CreateBundleRequest(url, version, null);
        }

        public WebRequestBase CreateBundleRequest(string url, int version, string md5)
        {
            return new BundleWebRequest(url, version, md5, CacheProvider);
        }

        /// <summary>
        /// The cache name of an URL: its path without query, with every character that a file
        /// name cannot hold replaced by '_'.
        /// </summary>
        public static string GetCacheName(string url)
        {
            var name = url ?? string.Empty;
            var query = name.IndexOf('?');
            if (query >= 0)
            {
                name = name.Substring(0, query);
            }

            var builder = new StringBuilder(name.Length);
            foreach (var c in name)
            {
                builder.Append(char.IsLetterOrDigit(c) || c == '.' || c == '-' ? c : '_');
            }

            return builder.ToString();
        }

        private static string AddQuery(string url, string name, string value)
        {
            return url + (url.Contains("?") ? "&" : "?") + name + "=" + value;
        }
    }
}
