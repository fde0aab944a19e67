/*
 * Keeps the cache and bookkeeping shared by concrete bundle types: resources handed out by
 * GetResource, assets already loaded, pending requests and how often each asset name was asked
 * for. GetResource first tries the subclass's TryLoadNow. A resource not served at once later
 * raises ResourceRequest, which queues it and subscribes LoadResources on the update provider. The
 * subclass then fills _loadedResources and calls ApplyRequests to deliver. When the last
 * handed-out resource is disposed, the cache is dropped and the bundle unloaded, unless the
 * options ask to keep it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Common.Resources;

namespace SA.Resources
{
    public abstract class Bundle : BundleInfo
    {
        /// <summary>
        /// Resources handed out and either served or waiting; once this list empties,
        /// ResourceDisposed may unload the whole bundle.
        /// </summary>
        protected readonly List<IResource> _outerResources = new List<IResource>();

        /// <summary>
        /// Cache of loaded assets keyed by resource name, shared by TryLoadNow, ApplyRequests and
        /// the subclass loaders.
        /// </summary>
        protected readonly Dictionary<string, UnityEngine.Object> _loadedResources =
            new Dictionary<string, UnityEngine.Object>();

        /// <summary>
        /// Counts GetResource calls per name; ClearUnused treats a missing or zero count as unused.
        /// </summary>
        protected readonly Dictionary<string, int> _counters = new Dictionary<string, int>();
        /// <summary>
        /// Requests still waiting for their asset; ApplyRequests removes each one once it is
        /// delivered.
        /// </summary>
        protected readonly List<IResourceRequest> _requestList = new List<IResourceRequest>();
        protected Action<string> _onBundleLoaded;
        protected Action<string, float> _onBundleLoadingProgress;
        /// <summary>
        /// Stays -1 until a subclass records a loader error.
        /// </summary>
        protected int _errorCode = -1;

        protected Bundle()
        {
            Resources = new List<string>();
        }

        public int ErrorCode
        {
            get { return _errorCode; }
        }

        /// <summary>
        /// Callbacks are combined with any registered earlier, and loading is deferred to an update
        /// tick through LoadBundle rather than started inline.
        /// </summary>
        internal void Load(Action<string> onBundleLoaded, Action<string, float> onBundleLoadingProgress)
        {
            if (onBundleLoaded != null)
            {
                _onBundleLoaded += onBundleLoaded;
            }

            if (onBundleLoadingProgress != null)
            {
                _onBundleLoadingProgress += onBundleLoadingProgress;
            }

            UpdateProvider.Instance.SubscribeUpdate(LoadBundle);
        }

        protected abstract void UnloadBundle(bool ignoreFlag);
        protected abstract void LoadResources();
        protected abstract void LoadBundle();
        protected abstract bool TryLoadNow(IResourceRequest request);
        public abstract void LoadingBundle();

        public virtual void ClearUnused()
        {
            // Picks every cached name whose counter is missing or zero, e.g. counters {a:2} with
            // cache {a, b} removes only b.
            var removeList = _loadedResources.Keys.ToList().Where(assetName => !_counters.ContainsKey(assetName) || _counters[assetName] == 0).ToList();

            foreach (var assetName in removeList)
            {
                _loadedResources.Remove(assetName);

                // Handed-out resources for the dropped asset are disposed too, so none keeps
                // pointing at an evicted cache entry.
                var removeOuterList = _outerResources.Where(r => r.ResourceName == assetName).ToList();
                foreach (var r in removeOuterList)
                {
                    r.Dispose();
                }
            }
        }

        public virtual void Clear()
        {
            // Iterates a copy so that ResourceDisposed, if raised during disposal, can remove
            // entries from _outerResources without breaking the loop.
            var outerResources = new List<IResource>(_outerResources);
            foreach (var resource in outerResources)
            {
                resource.Dispose();
            }

            _outerResources.Clear();
            _requestList.Clear();

            _counters.Clear();
            Unload();
        }

        internal void ClearCounters()
        {
            _counters.Clear();
        }

        /// <summary>
        /// Each call counts as one use of the name and returns a new Resource wrapper, even for a
        /// name already cached.
        /// </summary>
        internal IResource<T> GetResource<T>(string name) where T : UnityEngine.Object
        {
            if (!_counters.ContainsKey(name))
            {
                _counters[name] = 0;
            }

            _counters[name]++;

            var resource = new Resource<T>(name);

            resource.Disposed += ResourceDisposed;
            resource.ResourceRequest += ResourceRequest;

            // A true result means the asset was delivered at once. Otherwise the resource stays
            // untracked until it raises ResourceRequest.
            if (TryLoadNow(resource))
            {
                _outerResources.Add(resource);
            }

            return resource;
        }

        /// <summary>
        /// Gathers the deliverable requests first, because removing from _requestList while
        /// enumerating it would throw.
        /// </summary>
        protected void ApplyRequests()
        {
            var requestedResources = new List<IResourceRequest>();

            foreach (var request in _requestList)
            {
                if (_loadedResources.ContainsKey(request.ResourceName))
                {
                    requestedResources.Add(request);
                }
            }

            foreach (var request in requestedResources)
            {
                _requestList.Remove(request);

                if (request == null)
                {
                    continue;
                }

                request.ResourceLoaded(_loadedResources[request.ResourceName]);
            }
        }

        /// <summary>
        /// Drops every cached asset and asks the subclass for a full unload, ignoring KeepLoaded.
        /// </summary>
        private void Unload()
        {
            _loadedResources.Clear();
            UnloadBundle(true);
        }

        private void ResourceDisposed<T>(Resource<T> disposed) where T : UnityEngine.Object
        {
            disposed.Disposed -= ResourceDisposed;
            disposed.ResourceRequest -= ResourceRequest;

            if (_outerResources.Contains(disposed))
            {
                _outerResources.Remove(disposed);
            }

            if (_requestList.Contains(disposed))
            {
                _requestList.Remove(disposed);
            }

            // Unload happens only when no handed-out resource remains and Options is null or sets
            // neither SpriteAtlas nor KeepLoaded.
            if (_outerResources.Count != 0
                || (Options != null
                    && (Options.SpriteAtlas || Options.KeepLoaded)))
            {
                return;
            }

            Unload();
        }

        /// <summary>
        /// The resource is tracked only once, but it is queued on every request. LoadResources is
        /// then scheduled for the next update ticks.
        /// </summary>
        private void ResourceRequest<T>(Resource<T> resource) where T : UnityEngine.Object
        {
            if (!_outerResources.Contains(resource))
            {
                _outerResources.Add(resource);
            }

            _requestList.Add(resource);
            UpdateProvider.Instance.SubscribeUpdate(LoadResources);
        }
    }
}
