/*
 * Represents a package read from a local folder, where loading only sets a flag and no file is
 * read. AddResourceName maps each file stem to its file path. LoadBundle sets the flag, loads
 * sprites when the options ask for an atlas, fires the pending loaded callback and removes itself
 * from per-frame updates. LoadResources walks the pending requests, then calls ApplyRequests and
 * unsubscribes once no request remains. TryLoadNow serves cached assets at once.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SA.Common;
using Debug = UnityEngine.Debug;

namespace SA.Resources.Local
{
    /// <summary>
    /// Package made from a local folder. It is ready at once, with no download.
    /// </summary>
    internal class Bundle : SA.Resources.Bundle
    {
        /// <summary>
        /// Keyed by file stem with the path as added. A lookup of a name never added throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, string> _nameToFileDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Set by LoadBundle and cleared by UnloadBundle. TryLoadNow checks it to decide whether an
        /// uncached request counts as handled.
        /// </summary>
        private bool _bundleWasLoaded;

        public Bundle(string rootDirectory)
        {
            Url = rootDirectory;
            // Package name is the lowercase folder name, e.g. "Assets/UI/Hud" gives "hud".
            Name = Path.GetFileNameWithoutExtension(rootDirectory).ToLower();
        }

        protected override void UnloadBundle(bool ignoreFlag)
        {
            _bundleWasLoaded = false;
        }

        protected override void LoadBundle()
        {
            _bundleWasLoaded = true;

            if (Options != null)
            {
                if (Options.SpriteAtlas)
                {
                    LoadAtlas();
                }
            }

            if (_onBundleLoaded != null)
            {
                _onBundleLoaded(Name);
                // Cleared after the call so the callback fires at most once until it is set again.
                _onBundleLoaded = null;
            }

            // Taken off the update loop so this load step runs a single time.
            UpdateProvider.Instance.UnSubscribeUpdate(LoadBundle);
        }

        /// <summary>
        /// Progress is the share of pending requests already cached, e.g. 1 of 4 gives 0.25. With
        /// no pending requests it reports 1.
        /// </summary>
        public override void LoadingBundle()
        {
            if (_onBundleLoadingProgress != null)
            {
                if (_requestList.Count == 0)
                {
                    _onBundleLoadingProgress(Name, 1f);
                }
                else
                {
                    var counter = _requestList.Count(r => _loadedResources.ContainsKey(r.ResourceName));
                    // The float cast stops integer division, which would turn every partial share,
                    // such as 1 of 4, into 0.
                    _onBundleLoadingProgress(Name, counter / (float)_requestList.Count);
                }
            }
        }

        private void LoadAtlas()
        {
            foreach (var resName in Resources)
            {
                LoadLocalResource(resName, typeof(UnityEngine.Sprite));
            }
        }
        
        private void LoadLocalResource(string name, System.Type type)
        {
            // The path is joined with a backslash and then normalised. For example, Url
            // "Assets\UI\Hud" and file "star.png" give "Assets/UI/Hud/star.png".
            string path = Url + "\\" + _nameToFileDictionary[name];
            path = path.Replace('\\', '/');
        }

        protected override void LoadResources()
        {
            foreach (var requestResource in _requestList)
            {
                if (_loadedResources.ContainsKey(requestResource.ResourceName))
                {
                    continue;
                }

                if (Options != null)
                {
                    if (Options.SpriteAtlas)
                    {
                        LoadAtlas();
                        // The atlas load covers every listed resource, so the remaining requests
                        // are not loaded one by one.
                        break;
                    }
                }

                LoadLocalResource(requestResource.ResourceName, requestResource.ResourceType);
            }

            ApplyRequests();

            // With requests still pending, the method stays subscribed and runs again on the next
            // update.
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

            if (_bundleWasLoaded)
            {
                string path = Url + "\\" + _nameToFileDictionary[request.ResourceName];
                path = path.Replace('\\', '/');
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stored without extension, e.g. "icons/star.png" becomes "icons/star". If two files share
        /// a name, the first file path is kept.
        /// </summary>
        public void AddResourceName(string name)
        {
            if (!Resources.Contains(name))
            {
                // This also drops directory parts, so "icons/star.png" is keyed as "star" while
                // the dictionary keeps the full path.
                var assetName = Path.GetFileNameWithoutExtension(name);
                Resources.Add(assetName);
                if (assetName != null && !_nameToFileDictionary.ContainsKey(assetName))
                {
                    _nameToFileDictionary.Add(assetName, name);
                }
            }
        }
    }
}
