/*
 * A list cell that shows one preset color. Activate copies the color from its view model into
 * CurrentColor, whose setter also tints the sprite. OnClick then raises OnColorItemPressed with
 * that stored color.
 */
using System;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using UnityEngine;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    public class NCorporationFlagSelectionPreColorItem : MonoBehaviour, IListItem<ColorsListItemViewModel, IListItemParent>
    {
        [SerializeField]
        protected UISprite Sprite;

        public event Action<Color> OnColorItemPressed;

        private Color _currentColor;
        public Color CurrentColor 
        { 
            get { return _currentColor; }
            // Keeps the stored color and the sprite tint in step, so Sprite must be assigned
            // before the first color is set.
            private set
            { 
                _currentColor = value;
                Sprite.color = _currentColor;
            }
        }

        public void Unselect()
        {

        }

        protected void OnClick()
        {
            if (OnColorItemPressed != null)
            {
                OnColorItemPressed(_currentColor);
            }
        }

        #region Implementation of IListItem<in ColorsListItemViewModel,in IListItemParent>

        public void Activate(ColorsListItemViewModel source, IListItemParent parent)
        {
            // A null view model leaves the previous color and tint in place.
            if (source == null)
            {
                return;
            }

            CurrentColor = source.CurrentColor;
        }

        #endregion
    }
}
