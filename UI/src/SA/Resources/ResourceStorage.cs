/*
 * Central lookup for assets. Names found in the bundle collection go to their bundle; other names
 * become cached LocalResource handles with usage counters. Constructing a new storage
 * uninitialises the previous instance and becomes the static Instance. UnloadUnused asks bundles
 * to clear unused assets, skipping those marked KeepLoaded or SpriteAtlas, and drops local entries
 * that no longer have a counter.
 */
using System;
using System.Collections.Generic;
using SA.Common.Resources;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SA.Resources
{
    public class ResourceStorage : IResourceStorage
    {
        public static bool IsInitialized = false;
        private static volatile ResourceStorage _instance;
        private readonly BundleCollection _bundleCollection;
        private readonly Dictionary<string, object> _localResources = new Dictionary<string, object>();
        private readonly Dictionary<string, int> _localResourceCounters = new Dictionary<string, int>();

        public ResourceStorage(BundleProvider bundleProvider)
        {
            if (_instance != null)
            {
                // The old instance's bundles, local caches and counters are cleared before the new
                // collection is built.
                _instance.Uninit();
            }
            _bundleCollection = bundleProvider.CreateBundleCollection();
            _instance = this;
            IsInitialized = true;
        }

        public static ResourceStorage Instance
        {
            get { return _instance; }
        }

        public event Action<Bundle> BundleLoadError;

        public void BundleLoadingError(Bundle error)
        {
            if (BundleLoadError != null)
            {
                BundleLoadError(error);
            }
        }
        
        public void ClearCounters()
        {
            Debug.Log("Clearing usage counters");
            foreach (Bundle bundle in _bundleCollection)
            {
                bundle.ClearCounters();
            }
            _localResourceCounters.Clear();
        }

        public void UnloadUnused()
        {
            foreach (Bundle bundle in _bundleCollection)
            {
                var options = bundle.Options;
                if (options != null)
                {
                    // Bundles marked KeepLoaded or SpriteAtlas are skipped entirely, so they keep
                    // their assets.
                    if (options.KeepLoaded || options.SpriteAtlas)
                    {
                        continue;
                    }
                }
                bundle.ClearUnused();
            }

            // Iterates over a copy of the keys because entries are removed inside the loop.
            foreach (string name in new List<string>(_localResources.Keys))
            {
                if (!_localResourceCounters.ContainsKey(name))
                {
                    _localResources.Remove(name);
                }
            }
        }

        public IResource<T> Get<T>(string name) where T : UnityEngine.Object
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            // Bundle resources take precedence over local resources with the same name.
            if (_bundleCollection.Contains(name))
            {
                return _bundleCollection[name].GetResource<T>(name);
            }
            object outObj;
            // A cached handle returns early without touching its counter. Example: the first
            // Get("logo") creates the handle with counter 1. Later calls return the same handle
            // and leave the counter at 1. After ClearCounters they add nothing, so UnloadUnused
            // drops the handle.
            if (_localResources.TryGetValue(name, out outObj))
            {
                return (IResource<T>)outObj;
            }
            var localResource = new LocalResource<T>(name);
            // Disposing the handle removes both its cache entry and its counter.
            localResource.Disposed += RemoveLocalResource;
            _localResources[name] = localResource;
            if (!_localResourceCounters.ContainsKey(name))
            {
                _localResourceCounters[name] = 0;
            }
            _localResourceCounters[name] += 1;
            return localResource;
        }

        private void RemoveLocalResource(string assetName)
        {
            _localResources.Remove(assetName);
            _localResourceCounters.Remove(assetName);
        }

        public void LoadBundle(string bundleName, Action<string> bundleLoaded, Action<string, float> bundleLoading)
        {
            Bundle bundle = _bundleCollection.GetBundleByName(bundleName);
            bundle.Load(bundleLoaded, bundleLoading);
        }

        public void UnLoadBundle(string bundleName)
        {
            // Returns quietly when there is no collection or no bundle matches the name.
            if(_bundleCollection == null) return;
            Bundle bundle = _bundleCollection.GetBundleByName(bundleName);
            if(bundle == null) return;
            bundle.Clear();
        }
        
        public List<string> GetBundleResourcesList(string bundleName)
        {
            Bundle bundle = _bundleCollection.GetBundleByName(bundleName);
            return bundle.Resources;
        }

        public override string ToString()
        {
            return _bundleCollection.ToString();
        }

        public int BundleCollectionCount {
            get
            {
                return _bundleCollection.Count;
            }
        }
        
        public void Uninit()
        {
            _bundleCollection.Clear();
            _localResources.Clear();
            _localResourceCounters.Clear();
            IsInitialized = false;
        }

        public long GetBundleSize(string bundleName)
        {
            Bundle bundle = _bundleCollection.GetBundleByName(bundleName);
            // Returns 0 when the lookup gives no bundle.
            return bundle?.Size ?? 0;
        }

        public void DisposeBundle(string bundleName)
        {
            // The argument is resolved as a resource name, and the bundle holding it is then
            // cleared by its own name.
            var id = GetBundleByResourceName(bundleName);
            if (id != null)
                UnLoadBundle(id);
        }

        public string GetBundleByResourceName(string name)
        {
            // Indexer lookup is by resource name, as in Get. The null-conditional yields null when
            // no bundle is returned.
            return _bundleCollection[name]?.Name;
        }

        public string GetBundleUrl(string bundleName)
        {
            var bundle = _bundleCollection.GetBundleByName(bundleName);
            return bundle?.Url;
        }

        public long GetCollectionHash()
        {
            return _bundleCollection.Hash();
        }
    }
}
