using System;
using Core;
using Core.Resources.Dynamic;
using UnityEngine;

namespace UI.Helpers
{
    /// <summary>
    /// Puts a texture loaded by name into the UITexture on its object. The texture is read from the resources under
    /// the folder + prefix + name; the callback gets it (null when it is missing). Dispose drops the shown texture.
    /// </summary>
    [RequireComponent(typeof(UITexture))]
    public class NWidgetTextureLoader : MonoBehaviour
    {
        [SerializeField] private string _folder = "Textures/";

        private UITexture _texture;
        private string _loadedPath;

        private UITexture Texture => _texture ?? (_texture = GetComponent<UITexture>());

        public void LoadTexture(string textureName, Action<Texture> onLoaded = null, string prefix = "")
        {
            var path = _folder + prefix + textureName;
            if (path == _loadedPath && Texture.mainTexture != null)
            {
                onLoaded?.Invoke(Texture.mainTexture);
                return;
            }

            var texture = MainResources.GetResourceDirectStatic<Texture>(path);
            _loadedPath = texture != null ? path : null;
            Texture.mainTexture = texture;
            onLoaded?.Invoke(texture);
        }

        public void Dispose()
        {
            _loadedPath = null;
            if (_texture != null)
            {
                _texture.mainTexture = null;
            }
        }
    }
}
