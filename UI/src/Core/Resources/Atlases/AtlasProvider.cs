/*
 * Keeps three atlas references assigned in the inspector and hands them out either through
 * read-only properties or by an Atlases value in GetAtlas.
 */
using UnityEngine;

namespace Core.Resources.Atlases
{
    /// <summary>
    /// The shared NGUI atlases of the client, set on the start scene's object and handed to
    /// MainApplication at start.
    /// </summary>
    public class AtlasProvider : MonoBehaviour
    {
        /// <summary>
        /// Each value names one serialized atlas that GetAtlas returns.
        /// </summary>
        public enum Atlases
        {
            UIAtlas,
            IconsAtlas,
            ItemsAtlas
        }

        [SerializeField] private UIAtlas _uiAtlas;
        [SerializeField] private UIAtlas _iconsAtlas;
        [SerializeField] private UIAtlas _itemsAtlas;

        public UIAtlas UIAtlas
        {
            get { return _uiAtlas; }
        }

        public UIAtlas IconsAtlas
        {
            get { return _iconsAtlas; }
        }

        public UIAtlas ItemsAtlas
        {
            get { return _itemsAtlas; }
        }

        public UIAtlas GetAtlas(Atlases atlas)
        {
            switch (atlas)
            {
                case Atlases.IconsAtlas:
                    return _iconsAtlas;
                case Atlases.ItemsAtlas:
                    return _itemsAtlas;
                // Any other value falls back to the UI atlas, including Atlases.UIAtlas and an
                // undefined number cast to Atlases.
                default:
                    return _uiAtlas;
            }
        }
    }
}
