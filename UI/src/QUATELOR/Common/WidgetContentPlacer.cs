/*
 * Hosts asynchronously loaded content under the shared render-texture container. Factory creates
 * an empty child object there holding the bundle name. LoadContent then requests a GameObject
 * asset through ResourcesAwaiter, and when it arrives a copy is instantiated under this object and
 * handed to the callback.
 */
using System;
using SA.Common.Resources;
using UnityEngine;

namespace QUATELOR.Common
{
    public class WidgetContentPlacer : MonoBehaviour
    {
        private Action<GameObject> _onFinishedHandler;

        private string _bundleName;
        private string _contentPath;

        public static WidgetContentPlacer Factory(string bundleName, string contentPath)
        {
            var gameObject = new GameObject("RtContent");

            gameObject.transform.SetParent(RenderTextureContentsContainer.Container, false);
            var loader = gameObject.AddComponent<WidgetContentPlacer>();
            loader._bundleName = bundleName;
            loader._contentPath = contentPath;

            return loader;
        }

        public void LoadContent(Action<GameObject> onFinishedHandler)
        {
            // Without a bundle name nothing is requested and the callback never runs.
            if (_bundleName == null)
            {
                return;
            }

            _onFinishedHandler = onFinishedHandler;

            ResourcesAwaiter.Instance.GetResource<GameObject>(_bundleName,
                AssetReceivedHandler, gameObject);
        }

        private void AssetReceivedHandler(IResource<GameObject> response)
        {
            // If this object was deactivated before the asset arrived, or the response has no
            // asset, nothing is created and the callback is skipped.
            if (!gameObject.activeSelf)
            {
                return;
            }

            if (response?.Asset == null)
            {
                return;
            }

            var contentInstance = Instantiate(response.Asset, transform, false);

            if (_onFinishedHandler == null)
            {
                return;
            }

            _onFinishedHandler(contentInstance);
        }
    }
}
