/*
 * Handle for one typed asset. A caller subscribes with GetAsset, which raises ResourceRequest so
 * the owner can load the asset, and the owner answers through ResourceLoaded. A subscriber is
 * called at most once, and Dispose tells the owner through Disposed.
 */
using System;
using SA.Common.Resources;

namespace SA.Resources
{
    internal class Resource<T> : IResourceRequest, IResource<T> where T : UnityEngine.Object
    {
        private Action<T> _loadSubscriber;
        private bool _disposed;

        public Action<Resource<T>> Disposed;
        public Action<Resource<T>> ResourceRequest;

        internal Resource(string resName)
        {
            ResourceName = resName;
        }

        internal Resource(string resName, T resource) : this(resName)
        {
            Asset = resource;
        }

        public string ResourceName { get; private set; }

        public void ResourceLoaded(UnityEngine.Object resource)
        {
            // Null is accepted so a failed load still answers the subscriber; any other type that
            // is not T throws.
            if (resource is T || resource == null)
            {
                if(resource == null) UnityEngine.Debug.LogWarning("Loaded resource is null: " + ResourceName);
                Asset = resource as T;
                if (_loadSubscriber != null)
                {
                    _loadSubscriber(resource as T);
                    _loadSubscriber = null;
                    ResourceRequest = null;
                    // _loaded is set only when a subscriber was served. A load with no subscriber
                    // just stores Asset.
                    _loaded = true;
                }
            }
            else
            {
                throw new ArgumentException("Wrong argument type for resource in ResourceLoaded. Type: " + resource.GetType().FullName +
                                            ". Right type: " + typeof(T).FullName);
            }
        }

        public Type ResourceType
        {
            get { return typeof(T); }
        }

        public void LoadingFailed()
        {
            // Failure disposes the handle, so the subscriber is never called.
            Dispose();
        }

        public void GetAsset(Action<T> onLoaded)
        {
            if (_disposed)
            {
                throw new Exception("Try to load disposed object");
            }
            if (onLoaded == null)
            {
                throw new ArgumentException("Null parameter onLoaded");
            }
            // After one delivery the handle refuses new subscribers, and Asset holds the result
            // instead.
            if (_loaded)
            {
                UnityEngine.Debug.LogError("Resource already subscribed. Create new one to subscribe again. Or Use Asset property if loaded");
                return;
            }
            
            _loadSubscriber = onLoaded;
            // Without a ResourceRequest handler, the subscriber waits until ResourceLoaded is
            // called.
            if (ResourceRequest != null)
            {
                ResourceRequest(this);
            }
        }

        private bool _loaded;

        public T Asset { get; private set; }

        public void Dispose()
        {
            _disposed = true;
            _loadSubscriber = null;
            Asset = null;
            if (Disposed != null)
            {
                // Disposed is raised before the handlers are cleared so the owner can still drop
                // this handle.
                Disposed(this);
            }
            Disposed = null;
            ResourceRequest = null;
        }
    }
}
