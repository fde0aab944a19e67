/*
 * Wraps an asset from Unity's built-in Resources folder. It loads the asset on first access and
 * caches it; GetAsset calls back at once. Dispose unloads the asset unless it is a GameObject, and
 * raises Disposed with the resource name.
 */
using System;
using SA.Common.Resources;
using UnityEngine;

namespace SA.Resources
{
    public class LocalResource<T> : IResource<T> where T : UnityEngine.Object
    {
        private T _asset;

        public LocalResource(string resName)
        {
            ResourceName = resName;
        }

        public event Action<string> Disposed;

        public string ResourceName { get; private set; }

        public T Asset
        {
            get
            {
                // Loads on first access only; later reads return the cached asset.
                _asset = _asset ?? UnityEngine.Resources.Load<T>(ResourceName);
                return _asset;
            }
        }

        public void GetAsset(Action<T> onLoaded)
        {
            onLoaded(Asset);
        }

        public void Dispose()
        {
            // GameObjects are skipped because Resources.UnloadAsset accepts only non-GameObject
            // assets.
            if (_asset != null && _asset.GetType() != typeof (GameObject))
            {
                UnityEngine.Resources.UnloadAsset(_asset);
                _asset = null;
            }

            // Raised even when nothing was loaded.
            if (Disposed != null)
            {
                Disposed(ResourceName);
            }
        }
    }
}
