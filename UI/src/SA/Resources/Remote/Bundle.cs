/*
 * Downloads an asset bundle from a URL and serves its assets to queued resource requests.
 * Instances come from deserialising the provider's JSON and then get a base URL through Init.
 * LoadBundle starts the download and polls progress through LoadingBundle on each update. When the
 * download completes, LoaderOnComplete switches polling to LoadResources, which loads requested
 * assets into _loadedResources until no requests remain. If the download fails, LoaderOnError
 * answers pending requests with null.
 */
using System;
using SA.Common;
using SA.Common.Resources;
using SA.Network;
using SA.Network.WebRequestBridge;
using UnityEngine;

namespace SA.Resources.Remote
{
    public class Bundle : SA.Resources.Bundle
    {
        private BundleLoader _bundle;

        public Bundle(){}
        
        public void Init(string baseUrl)
        {
            // Init prepends the base URL, so calling it a second time would add the prefix again.
            Url = baseUrl + Url;
        }
        
        protected override void UnloadBundle(bool ignoreFlag)
        {
            if (_bundle != null)
            {
                if (_bundle.AssetBundle != null)
                {
                    // Unload(true) also destroys assets already loaded from the bundle, while
                    // Unload(false) leaves them alive.
                    if (ignoreFlag)
                    {
                        ReleaseBundle(true);
                    }
                    else
                    {
                        // Without the ignore flag, a bundle whose options set KeepLoaded stays in
                        // memory.
                        if (Options == null || !Options.KeepLoaded)
                        {
                            ReleaseBundle(false);
                        }
                    }
                }
                else
                {
                    // The download is still in progress, so it is cancelled: progress polling
                    // stops and the request is disposed.
                    UpdateProvider.Instance.UnSubscribeUpdate(LoadingBundle);
                    _bundle.WebRequest.Dispose();
                    _bundle = null;
                }
            }
        }

        private void ReleaseBundle(bool unloadAll)
        {
            _bundle.AssetBundle.Unload(unloadAll);
            _bundle.WebRequest.Dispose();
            _bundle = null;
        }
        
        protected override void LoadBundle()
        {
            if (_bundle == null)
            {
                // A new request is made only while no loader exists; repeat calls fire the
                // pending loaded callback once the AssetBundle exists.
                WebRequestBase webrequest = WebRequestFactory.Instance.CreateBundleRequest(Url, -1);
                _bundle = new BundleLoader(string.Format("bundle {0}", Name));
                _bundle.Complete += LoaderOnComplete;
                _bundle.Error += LoaderOnError;
                _bundle.Load(webrequest);
                UpdateProvider.Instance.SubscribeUpdate(LoadingBundle);
            }
            else
            {
                if (_onBundleLoaded != null && _bundle.AssetBundle != null)
                {
                    _onBundleLoaded(Name);
                    _onBundleLoaded = null;
                }
            }

            // LoadBundle removes itself from updates, so a subscription to it runs it only once.
            UpdateProvider.Instance.UnSubscribeUpdate(LoadBundle);            
        }

        public override void LoadingBundle()
        {
            if (_onBundleLoadingProgress != null)
            {
                _onBundleLoadingProgress(Name, _bundle.GetProgress());
            }
        }

        private void LoaderOnComplete(RequestLoader requestLoader)
        {
            // Handlers are detached first so this loader cannot report again.
            requestLoader.Complete -= LoaderOnComplete;
            requestLoader.Error -= LoaderOnError;
            if (Options != null && Options.SpriteAtlas)
            {
                // For a sprite atlas, every listed resource is loaded as a Sprite up front. The
                // bundle is then released unless KeepLoaded is set.
                LoadAtlas();
                UnloadBundle(false);
            }
            if (_onBundleLoaded != null)
            {
                _onBundleLoaded(Name);
                _onBundleLoaded = null;
            }

            // Assets are handed out on later updates through LoadResources, and progress polling
            // stops.
            UpdateProvider.Instance.SubscribeUpdate(LoadResources);
            UpdateProvider.Instance.UnSubscribeUpdate(LoadingBundle);
        }

        private void LoadAtlas()
        {
            foreach (string resource in Resources)
            {
                // Names already cached are skipped, so repeated calls never add a duplicate key.
                if (_loadedResources.ContainsKey(resource)) continue;
                _loadedResources.Add(resource, _bundle.AssetBundle.LoadAsset(resource, typeof(Sprite)));
            }
        }

        protected override void LoadResources()
        {
            for (int i = 0; i < _requestList.Count; i++)
            {
                IResourceRequest request = _requestList[i];
                if (_loadedResources.ContainsKey(request.ResourceName)) continue;
                if (_bundle != null)
                {
                    if (_bundle.AssetBundle != null)
                    {
                        // An atlas loads all its sprites at once, so the loop stops after the
                        // first uncached request.
                        if (Options != null && Options.SpriteAtlas)
                        {
                            LoadAtlas();
                            break;
                        }

                        UnityEngine.Object loadedResource = _bundle.AssetBundle.LoadAsset(request.ResourceName, request.ResourceType);
                        _loadedResources.Add(request.ResourceName, loadedResource);
                    }
                }
                else
                {
                    // With no loader (never started, released, or failed), the download starts
                    // again. A loader whose AssetBundle is still null is left to finish.
                    LoadBundle();
                }
            }

            ApplyRequests();

            // The per-update subscription ends only when the request list is empty after
            // ApplyRequests.
            if (_requestList.Count == 0)
            {
                UpdateProvider.Instance.UnSubscribeUpdate(LoadResources);
            }
        }

        protected override bool TryLoadNow(IResourceRequest request)
        {
            // Serves the request from the cache first, then synchronously from a ready bundle.
            // False means the caller has to wait for the download.
            if (_loadedResources.ContainsKey(request.ResourceName))
            {
                request.ResourceLoaded(_loadedResources[request.ResourceName]);
                return true;
            }

            if (_bundle != null)
            {
                if (_bundle.AssetBundle != null)
                {
                    UnityEngine.Object loadedResource = _bundle.AssetBundle.LoadAsset(request.ResourceName, request.ResourceType);
                    _loadedResources.Add(request.ResourceName, loadedResource);
                    request.ResourceLoaded(loadedResource);
                    return true;
                }
            }
            return false;
        }

        private void LoaderOnError(RequestLoader requestLoader)
        {
            requestLoader.Complete -= LoaderOnComplete;
            requestLoader.Error -= LoaderOnError;
            // Dropping the loader lets a later LoadBundle call start a fresh download.
            _bundle = null;
            Debug.LogError($" fail download. send null to resources | ErrorMessage = {requestLoader.ErrorMessage}");
            // Each uncached pending request gets a null entry before ApplyRequests runs, so
            // subscribers can be answered with null instead of waiting.
            SendNullForSubscribers();
            UpdateProvider.Instance.UnSubscribeUpdate(LoadingBundle);
            this.Clear();
            MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("ErrorBundle", "LoaderOnError", requestLoader.ErrorMessage);
        }

        private void SendNullForSubscribers()
        {
            foreach (IResourceRequest request in _requestList)
            {
                // Names already cached keep their asset, because adding them again would throw on
                // a duplicate key.
                if(_loadedResources.ContainsKey(request.ResourceName)) continue;
                _loadedResources.Add(request.ResourceName, null);
            }

            ApplyRequests();
        }
    }
}
