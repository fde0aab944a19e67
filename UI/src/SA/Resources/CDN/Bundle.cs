/*
 * Downloads a bundle from a remote base URL as a LoadBundleTask on the shared adaptive queue. It
 * retries failed downloads after configured delays and serves assets from the downloaded bundle on
 * update ticks. _bundle is the current task, and its loader's AssetBundle is non-null once the
 * download has finished. After loading assets into the shared cache, the bundle is released with
 * Unload(false) unless KeepLoaded is set, so cached assets survive. Sprite-atlas bundles load
 * every listed resource as a Sprite in one pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SA.Common;
using SA.Network;
using SA.Network.WebRequestBridge;
using UnityEngine;

namespace SA.Resources.CDN
{
    internal class Bundle : SA.Resources.Bundle
    {
        /// <summary>
        /// Delay in seconds before each retry, indexed by _currentLoadingAttempt.
        /// </summary>
        private List<float> _retryTiming;
        private int _currentLoadingAttempt;
        private LoadBundleTask _bundle;
        private AdaptiveTaskQueue _taskQueue;

        public Bundle()
        {
        }

        internal void Init(string baseUrl, AdaptiveTaskQueue taskQueue, List<float> retries)
        {
            _retryTiming = retries;
            _taskQueue = taskQueue;
            // Puts the version before the extension, e.g. base "cdn/" with Url "ui/icons.unity3d"
            // and version 7 gives "cdn/ui/icons.7.unity3d".
            Url = baseUrl + Url.Replace(".unity3d", string.Empty) + "." + Version + Path.GetExtension(Url);
        }

        protected override void UnloadBundle(bool ignoreFlag)
        {
            if (_bundle != null)
            {
                if (_bundle.Loader.AssetBundle != null)
                {
                    // A forced unload uses Unload(true), which also destroys assets loaded from
                    // the bundle; otherwise KeepLoaded keeps the bundle and Unload(false) leaves
                    // loaded assets alive.
                    if (ignoreFlag)
                    {
                        ReleaseBundle(true);
                    }
                    else if (Options == null || !Options.KeepLoaded)
                    {
                        ReleaseBundle(false);
                    }
                }
                else
                {
                    // A download still in progress is taken off the queue, so a later request
                    // starts a fresh task.
                    _taskQueue.Remove(_bundle);
                    _bundle = null;
                }
            }
        }

        private void ReleaseBundle(bool unloadAll)
        {
            // After this the task is dropped, so the next load has to download again.
            _bundle.Loader.AssetBundle.Unload(unloadAll);

            if (_bundle.Loader.WebRequest != null)
            {
                _bundle.Loader.WebRequest.Dispose();
            }

            _bundle = null;
        }

        protected override void LoadBundle()
        {
            // Unsubscribes itself, so each Load call triggers at most one CreateRequest.
            CreateRequest(0);
            UpdateProvider.Instance.UnSubscribeUpdate(LoadBundle);
        }

        /// <summary>
        /// Runs every update tick between queuing and completion and reports progress under the
        /// bundle name.
        /// </summary>
        public override void LoadingBundle()
        {
            if (_onBundleLoadingProgress != null)
            {
                if (_bundle != null && _bundle.Loader != null)
                {
                    _onBundleLoadingProgress(Name, _bundle.Loader.GetProgress());
                }
            }
        }

        /// <summary>
        /// Delay is measured from the current Time.time. If a task already exists, only the pending
        /// loaded-callbacks fire, once, and only when its package is already downloaded.
        /// </summary>
        private void CreateRequest(float delay)
        {
            if (_bundle == null)
            {
                var bundleRequest = WebRequestFactory.Instance.CreateBundleRequest(Url, Version, Md5);

                // The start time is passed to the task as an absolute Time.time value, so a retry
                // delay of 5 means five seconds from now.
                _bundle = new LoadBundleTask(new BundleLoader("bundle " + Name), bundleRequest, Time.time + delay);
                _bundle.Complete += LoaderOnComplete;
                _bundle.Error += LoaderOnError;

                _taskQueue.Add(_bundle);
                _taskQueue.Start();
                UpdateProvider.Instance.SubscribeUpdate(LoadingBundle);
            }
            else
            {
                if (_onBundleLoaded != null && _bundle.Loader.AssetBundle != null)
                {
                    _onBundleLoaded(Name);
                    _onBundleLoaded = null;
                }
            }
        }

        private void LoaderOnComplete(LoadBundleTask requestLoader)
        {
            requestLoader.Complete -= LoaderOnComplete;
            requestLoader.Error -= LoaderOnError;
            _currentLoadingAttempt = 0;

            if (Options != null)
            {
                // Atlas sprites are copied into the cache at once, and the bundle is then released
                // unless KeepLoaded.
                if (Options.SpriteAtlas)
                {
                    LoadAtlas();
                    UnloadBundle(false);
                }
            }

            // Loaded callbacks fire once and are then cleared, so a later Load must register them
            // again.
            if (_onBundleLoaded != null)
            {
                _onBundleLoaded(Name);
                _onBundleLoaded = null;
            }

            // Pending requests are served on the next update tick.
            UpdateProvider.Instance.SubscribeUpdate(LoadResources);
            UpdateProvider.Instance.UnSubscribeUpdate(LoadingBundle);
        }

        private void LoadAtlas()
        {
            // Each listed resource is loaded as a Sprite, skipping names already cached.
            foreach (var resName in Resources)
            {
                if (_loadedResources.ContainsKey(resName))
                {
                    continue;
                }

                _loadedResources.Add(resName,
                    _bundle.Loader.AssetBundle.LoadAsset(resName, typeof (Sprite)));
            }
        }

        protected override void LoadResources()
        {
            // Runs each tick while requests wait. Cached names are skipped, and a missing task
            // starts a download. Because that sets _bundle, only one download starts per pass, and
            // requests stay queued while it is in progress.
            foreach (var requestResource in _requestList)
            {
                if (_loadedResources.ContainsKey(requestResource.ResourceName))
                {
                    continue;
                }

                if (_bundle != null)
                {
                    if (_bundle.Loader.AssetBundle != null)
                    {
                        if (Options != null)
                        {
                            if (Options.SpriteAtlas)
                            {
                                // One atlas load covers all requests, so the loop stops here.
                                LoadAtlas();
                                break;
                            }
                        }

                        var resource = _bundle.Loader.AssetBundle.LoadAsset(requestResource.ResourceName,
                            requestResource.ResourceType);
                        _loadedResources.Add(requestResource.ResourceName, resource);
                    }
                }
                else
                {
                    LoadBundle();
                }
            }

            // Delivers every request whose asset is now cached and removes it from the queue.
            ApplyRequests();

            // The bundle is released after each pass that used it; cached assets remain available
            // for later requests.
            if (_bundle != null && _bundle.Loader.AssetBundle != null)
            {
                UnloadBundle(false);
            }

            // Keeps ticking until every request has been served.
            if (_requestList.Count == 0)
            {
                UpdateProvider.Instance.UnSubscribeUpdate(LoadResources);
            }
        }

        /// <summary>
        /// Serves from the cache or from an already downloaded bundle; false means the caller waits
        /// for ResourceRequest.
        /// </summary>
        protected override bool TryLoadNow(IResourceRequest request)
        {
            if (_loadedResources.ContainsKey(request.ResourceName))
            {
                request.ResourceLoaded(_loadedResources[request.ResourceName]);
                return true;
            }

            if (_bundle != null && _bundle.Loader.AssetBundle != null)
            {
                var resource = _bundle.Loader.AssetBundle.LoadAsset(request.ResourceName, request.ResourceType);
                _loadedResources.Add(request.ResourceName, resource);
                request.ResourceLoaded(resource);
                return true;
            }

            return false;
        }

        private void LoaderOnError(LoadBundleTask requestLoader)
        {
            requestLoader.Complete -= LoaderOnComplete;
            requestLoader.Error -= LoaderOnError;
            // Clearing the task lets CreateRequest build a fresh one for the retry.
            _bundle = null;
            _errorCode = (int)requestLoader.Loader.ErrorCode;

            // Retries while delays remain, except for an invalid bundle. For example, with delays
            // [1, 5] the first error retries after 1 s, the second after 5 s, and the third fails.
            if (_currentLoadingAttempt < _retryTiming.Count
                && requestLoader.Loader.ErrorCode != LoaderErrorCode.InvalidBundle)
            {
                CreateRequest(_retryTiming[_currentLoadingAttempt]);
                Debug.LogWarning(_currentLoadingAttempt + " fail download. retry after " +
                                 _retryTiming[_currentLoadingAttempt] + " seconds.");
            }
            else
            {
                Debug.LogError(_currentLoadingAttempt + " fail download (" + Name +
                               "). clear all resource handlers. " + requestLoader.Loader.ErrorCode);
                _currentLoadingAttempt = 0;
                // Failure tells each waiting request, reports the bundle to ResourceStorage and
                // stops progress reporting.
                SendNullForSubscribers();
                ResourceStorage.Instance.BundleLoadingError(this);
                UpdateProvider.Instance.UnSubscribeUpdate(LoadingBundle);
            }

            _currentLoadingAttempt++;
        }

        private void SendNullForSubscribers()
        {
            // Iterates a copy so that handlers reacting to LoadingFailed can change _requestList
            // without breaking the loop.
            var requestsCopy = new List<IResourceRequest>(_requestList);
            for (var i = 0; i < requestsCopy.Count; i++)
            {
                requestsCopy[i].LoadingFailed();
            }
        }

        public override void Clear()
        {
            if (_bundle != null)
            {
                // The task is taken off the queue before the base class disposes resources and
                // unloads.
                _taskQueue.Remove(_bundle);
            }
            base.Clear();
        }
    }
}
