using UnityEngine;

namespace QUATELOR.Common
{
    /// <summary>
    /// Parent of the objects that widgets show through render textures, kept out of the scenes'
    /// hierarchies; created on first use and kept across scene loads.
    /// </summary>
    public static class RenderTextureContentsContainer
    {
        private static Transform _container;

        public static Transform Container
        {
            get
            {
                if (_container == null)
                {
                    var gameObject = new GameObject("RenderTextureContents");
                    Object.DontDestroyOnLoad(gameObject);
                    _container = gameObject.transform;
                }

                return _container;
            }
        }
    }
}
