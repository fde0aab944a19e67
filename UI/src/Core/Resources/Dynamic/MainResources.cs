using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.Resources.Dynamic
{
    /// <summary>
    /// Loads prefabs and assets for the client and hands out instances. Direct loads read the
    /// Resources folder; asynchronous creation asks the resource storage (asset bundles) through
    /// ResourcesAwaiter. CacheInstances pre-creates inactive instances that later GetAndCreate
    /// calls for the same path take first; caches marked persistent survive OnReload, the others
    /// are destroyed there.
    /// </summary>
    public class MainResources
    {
        /// <summary>
        /// What GetAndCreate returns: the new instance, or a failure when the prefab is missing.
        /// </summary>
        public sealed class CreatedResource
        {
            public CreatedResource(string path, GameObject instance)
            {
                Path = path;
                Instance = instance;
            }

            public string Path { get; private set; }

            public GameObject Instance { get; private set; }

            public bool Success
            {
                get { return Instance != null; }
            }
        }

        private sealed class InstanceCache
        {
            public readonly Queue<GameObject> Instances = new Queue<GameObject>();
            public bool Persistent;
        }

        private readonly Dictionary<string, InstanceCache> _caches = new Dictionary<string, InstanceCache>();
        private GameObject _cacheRoot;

        public bool IsInited { get; private set; }

        public void Init()
        {
            IsInited = true;
        }

        public static UnityEngine.Object GetResourceDirectStatic(string path)
        {
            var asset = UnityEngine.Resources.Load(path);
            if (asset == null)
            {
                uLogger.Log("Resource not found: " + path, uLogLevel.Warning);
            }

            return asset;
        }

        public static T GetResourceDirectStatic<T>(string path) where T : UnityEngine.Object
        {
            var asset = UnityEngine.Resources.Load<T>(path);
            if (asset == null)
            {
                uLogger.Log("Resource not found: " + path + " (" + typeof(T).Name + ")", uLogLevel.Warning);
            }

            return asset;
        }

        public CreatedResource GetAndCreate(string path)
        {
            return GetAndCreate(null, path);
        }

        /// <summary>
        /// An instance of the prefab at path, taken from the cache when one waits there, put under
        /// parent (keeping its local transform) when a parent is given.
        /// </summary>
        public CreatedResource GetAndCreate(Transform parent, string path)
        {
            var instance = TakeCached(path);
            if (instance == null)
            {
                var prefab = GetResourceDirectStatic<GameObject>(path);
                if (prefab == null)
                {
                    return new CreatedResource(path, null);
                }

                instance = UnityEngine.Object.Instantiate(prefab);
                instance.name = prefab.name;
            }

            Attach(instance, parent);
            return new CreatedResource(path, instance);
        }

        /// <summary>
        /// Loads the prefab from the resource storage and creates it under parent; the callback
        /// gets the result unless the returned stopper was set first.
        /// </summary>
        public LoadingStopper GetAndCreateAsync(Component parent, string name, Action<CreatedResource> callback,
            LoadingOptions options, GameObject callbackOwner)
        {
            var stopper = new LoadingStopper();
            ResourcesAwaiter.Instance.GetResource<GameObject>(name, resource =>
            {
                if (stopper.Stop)
                {
                    return;
                }

                var prefab = resource != null ? resource.Asset : null;
                GameObject instance = null;
                if (prefab != null)
                {
                    instance = UnityEngine.Object.Instantiate(prefab);
                    instance.name = prefab.name;
                    Attach(instance, parent != null ? parent.transform : null);
                }

                if (callback != null)
                {
                    callback(new CreatedResource(name, instance));
                }
            }, callbackOwner);

            return stopper;
        }

        /// <summary>
        /// Creates count inactive instances of the prefab ahead of use.
        /// </summary>
        public void CacheInstances(string path, int count, bool persistent)
        {
            var prefab = GetResourceDirectStatic<GameObject>(path);
            if (prefab == null)
            {
                return;
            }

            InstanceCache cache;
            if (!_caches.TryGetValue(path, out cache))
            {
                cache = new InstanceCache();
                _caches[path] = cache;
            }

            cache.Persistent |= persistent;
            for (var i = cache.Instances.Count; i < count; i++)
            {
                var instance = UnityEngine.Object.Instantiate(prefab);
                instance.name = prefab.name;
                instance.SetActive(false);
                instance.transform.parent = CacheRoot.transform;
                cache.Instances.Enqueue(instance);
            }
        }

        /// <summary>
        /// Drops the caches that are not persistent.
        /// </summary>
        public void OnReload()
        {
            var paths = new List<string>();
            foreach (var pair in _caches)
            {
                if (!pair.Value.Persistent)
                {
                    paths.Add(pair.Key);
                }
            }

            foreach (var path in paths)
            {
                DestroyCache(path);
            }
        }

        public void Clear()
        {
            foreach (var path in new List<string>(_caches.Keys))
            {
                DestroyCache(path);
            }
        }

        public void Uninit()
        {
            Clear();
            if (_cacheRoot != null)
            {
                UnityEngine.Object.Destroy(_cacheRoot);
                _cacheRoot = null;
            }

            IsInited = false;
        }

        private GameObject CacheRoot
        {
            get
            {
                if (_cacheRoot == null)
                {
                    _cacheRoot = new GameObject("-MainResourcesCache");
                    _cacheRoot.SetActive(false);
                    UnityEngine.Object.DontDestroyOnLoad(_cacheRoot);
                }

                return _cacheRoot;
            }
        }

        private GameObject TakeCached(string path)
        {
            InstanceCache cache;
            if (!_caches.TryGetValue(path, out cache))
            {
                return null;
            }

            while (cache.Instances.Count > 0)
            {
                var instance = cache.Instances.Dequeue();
                if (instance != null)
                {
                    instance.SetActive(true);
                    return instance;
                }
            }

            return null;
        }

        private static void Attach(GameObject instance, Transform parent)
        {
            if (parent == null)
            {
                instance.transform.parent = null;
                return;
            }

            var localPosition = instance.transform.localPosition;
            var localRotation = instance.transform.localRotation;
            var localScale = instance.transform.localScale;
            instance.transform.parent = parent;
            instance.transform.localPosition = localPosition;
            instance.transform.localRotation = localRotation;
            instance.transform.localScale = localScale;
        }

        private void DestroyCache(string path)
        {
            InstanceCache cache;
            if (!_caches.TryGetValue(path, out cache))
            {
                return;
            }

            foreach (var instance in cache.Instances)
            {
                if (instance != null)
                {
                    UnityEngine.Object.Destroy(instance);
                }
            }

            _caches.Remove(path);
        }
    }

    /// <summary>
    /// Lets the caller of an asynchronous load drop its result: once Stop is set the callback is
    /// not called.
    /// </summary>
    public sealed class LoadingStopper
    {
        public bool Stop { get; set; }
    }

    /// <summary>
    /// Options of an asynchronous load.
    /// </summary>
    public sealed class LoadingOptions
    {
        public LoadingOptions(float fadeInTime)
        {
            FadeInTime = fadeInTime;
        }

        /// <summary>
        /// Seconds over which the caller fades the loaded object in.
        /// </summary>
        public float FadeInTime { get; private set; }
    }
}
