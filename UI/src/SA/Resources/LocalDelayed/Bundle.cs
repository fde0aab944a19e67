/*
 * Treats a local directory of files as a bundle whose load finishes when a two-second timer fires
 * instead of after a download. BundleProvider fills Resources through AddResourceName. LoadBundle
 * starts the timer and progress polling, and LoaderOnComplete marks the bundle loaded and moves
 * per-update polling from LoadingBundle to LoadResources. LoadResources keeps running each update
 * until no requests remain, while TryLoadNow serves only assets already in _loadedResources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SA.Common;
using SA.Common.Resources;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SA.Resources.LocalDelayed
{
    internal class Bundle : SA.Resources.Bundle
    {
        private Timer _loadTimer;
        /// <summary>
        /// Maps each extension-less asset name kept in Resources back to the file name or relative
        /// path it came from.
        /// </summary>
        private readonly Dictionary<string, string> _nameToFileDictionary = new Dictionary<string, string>();
        private bool _loaded;
        
        public Bundle(string rootDirectory)
        {
            Url = rootDirectory;
            // Example: a root of "Assets/Bundles/Icons" gives the name "icons", since only the
            // last segment is kept and then lowercased.
            Name = Path.GetFileNameWithoutExtension(rootDirectory).ToLower();
        }

        protected override void LoadBundle()
        {
            // The timer doubles as the loaded-once flag: a second call only fires the pending
            // loaded callback, once the timer has fired.
            if (_loadTimer == null)
            {
                // LoaderOnComplete runs when the 2-second timer fires. Until then LoadingBundle is
                // polled each update to report progress.
                _loadTimer = Timer.Create(2f, LoaderOnComplete, false);
                UpdateProvider.Instance.SubscribeUpdate(LoadingBundle);
            }
            else
            {
                if (_onBundleLoaded != null && _loaded)
                {
                    _onBundleLoaded(Name);
                    _onBundleLoaded = null;
                }
            }

            // LoadBundle removes itself from updates, so subscribing it as an update callback
            // makes it run only once.
            UpdateProvider.Instance.UnSubscribeUpdate(LoadBundle);
        }

        public override void LoadingBundle()
        {
            if (_onBundleLoadingProgress != null)
            {
                if (_loadTimer != null)
                {
                    // Progress is reported as 1 for the whole wait, because the timer gives no
                    // partial progress.
                    _onBundleLoadingProgress(Name, 1f);
                }
            }
        }

        private void LoaderOnComplete()
        {
            // _loaded must be set before LoadResources is subscribed below, because LoadResources
            // serves requests only once it is true.
            _loaded = true;
            if (Options != null && Options.SpriteAtlas)
            {
                LoadAtlas();
                UnloadBundle(false);
            }

            if (_onBundleLoaded != null)
            {
                _onBundleLoaded(Name);
                _onBundleLoaded = null;
            }

            UpdateProvider.Instance.SubscribeUpdate(LoadResources);
            UpdateProvider.Instance.UnSubscribeUpdate(LoadingBundle);
        }

        private void LoadAtlas()
        {
            foreach (string resource in Resources)
            {
                LoadLocalResource(resource, typeof(Sprite));
            }
        }
        
        private void LoadLocalResource(string name, Type type)
        {
            // Joins Url and the stored file path, then turns every backslash into a forward slash.
            // A name missing from _nameToFileDictionary throws KeyNotFoundException.
            string path = Url + "\\" + _nameToFileDictionary[name];
            path = path.Replace('\\', '/');
        }

        public void AddResourceName(string name)
        {
            if (!Resources.Contains(name))
            {
                // Example: "icons/ok.png" is listed in Resources as "ok" and mapped back to
                // "icons/ok.png", because GetFileNameWithoutExtension drops both the directory and
                // the extension. Only the first file with a given asset name goes into the map.
                string assetName = Path.GetFileNameWithoutExtension(name);
                Resources.Add(assetName);
                if (assetName != null && !_nameToFileDictionary.ContainsKey(assetName))
                {
                    _nameToFileDictionary.Add(assetName, name);
                }
            }
        }

        protected override void UnloadBundle(bool ignoreFlag)
        {
        }

        protected override void LoadResources()
        {
            foreach (IResourceRequest request in _requestList)
            {
                if (_loadedResources.ContainsKey(request.ResourceName)) continue;
                // If there is no timer yet, the bundle load is started. If the timer is running,
                // the request waits for a later update until _loaded is true.
                if (_loadTimer != null)
                {
                    if (_loaded)
                    {
                        if (Options != null && Options.SpriteAtlas)
                        {
                            LoadAtlas();
                            break;
                        }

                        LoadLocalResource(request.ResourceName, request.ResourceType);
                    }
                }
                else
                {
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
            if (_loadedResources.ContainsKey(request.ResourceName))
            {
                request.ResourceLoaded(_loadedResources[request.ResourceName]);
                return true;
            }
            return false;
        }
    }
}
