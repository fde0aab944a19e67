/*
 * Specializes WebRequestBase for asset bundles through its three hooks. TryGetCached hands back
 * cached bytes when the request starts, and OnLoaded verifies and stores downloaded bytes off the
 * main thread. Complete turns Bytes into an AssetBundle on the main thread. Cached and downloaded
 * bytes both pass through Complete.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

namespace SA.Network.WebRequestBridge
{
    /// <summary>
    /// Downloads an asset bundle, or takes it from the cache when the cached version matches.
    /// A given MD5 is checked before the bundle is stored; the bundle is built from the bytes on
    /// the main thread.
    /// </summary>
    public class BundleWebRequest : WebRequestBase
    {
        private readonly ICacheProvider _cache;
        private readonly string _cacheName;
        private readonly int _version;
        private readonly string _md5;
        private AssetBundle _assetBundle;

        public BundleWebRequest(string url, int version, string md5, ICacheProvider cache)
            : base(url, "GET", null, null, null)
        {
            _version = version;
            _md5 = md5;
            _cache = cache;
            _cacheName = WebRequestFactory.GetCacheName(url);
        }

        public override AssetBundle AssetBundle
        {
            get { return _assetBundle; }
        }

        protected override bool TryGetCached(out byte[] bytes)
        {
            bytes = null;
            // A negative version turns caching off: nothing is read here, and OnLoaded stores
            // nothing.
            if (_cache == null || _version < 0)
            {
                return false;
            }

            // The version is passed to the cache along with the name, and only bytes stored under
            // this version are returned.
            var data = _cache.GetBytes(_cacheName, _version);
            if (data == null || data.Bytes == null)
            {
                return false;
            }

            bytes = data.Bytes;
            return true;
        }

        protected override void OnLoaded(byte[] bytes)
        {
            // The hash is compared case-insensitively with the uppercase hex from Md5. On a
            // mismatch nothing is cached, and Fail records the error that Update later reports.
            if (!string.IsNullOrEmpty(_md5) && !string.Equals(Md5(bytes), _md5, StringComparison.OrdinalIgnoreCase))
            {
                Fail(LoaderErrorCode.CrcMismatch, "MD5 mismatch for " + Url);
                return;
            }

            if (_cache != null && _version >= 0)
            {
                // Stored under the version given to the constructor.
                _cache.SetBytes(_cacheName, _version, bytes);
            }
        }

        protected override bool Complete()
        {
            // Cached bytes skip the MD5 check, since OnLoaded runs only for downloads, but they
            // still have to load here.
            _assetBundle = AssetBundle.LoadFromMemory(Bytes);
            if (_assetBundle == null)
            {
                if (_cache != null)
                {
                    // An entry that does not load as a bundle is removed from the cache, so a
                    // later request for the same URL downloads it again.
                    _cache.ClearCache(_cacheName);
                }

                Fail(LoaderErrorCode.InvalidBundle, "Not an asset bundle: " + Url);
                return false;
            }

            return true;
        }

        private static string Md5(byte[] bytes)
        {
            using (var md5 = MD5.Create())
            {
                // BitConverter gives dash-separated pairs such as 3F-A2. Removing the dashes
                // leaves 32 uppercase hex characters.
                return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", string.Empty);
            }
        }
    }
}
