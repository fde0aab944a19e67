using QUATELOR.Widgets.Buttons;
using UnityEngine;

namespace UI.NScreens.NLocalMapScreen
{
    /// <summary>
    /// A round button of the building menu: its NBaseButton (clicks, postponed clicks) with the icon and caption
    /// beside it in the prefab.
    /// </summary>
    public class NWidgetBaseMenuButton : MonoBehaviour
    {
        [SerializeField] private NBaseButton _button;
        [SerializeField] private UISprite _icon;
        [SerializeField] private UILabel _label;

        public NBaseButton Button => _button != null ? _button : (_button = GetComponentInChildren<NBaseButton>(true));

        public UISprite Icon => _icon;

        public UILabel Label => _label;
    }
}
