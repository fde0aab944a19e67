using UnityEngine;

namespace UI.NWidgets.V2
{
    /// <summary>
    /// The parts of a unit item widget (icon, counts, selection marks, button), set in the prefab and read by
    /// <see cref="NWidgetUnitItem"/> and <see cref="NWidgetUnitSimpleItem"/>.
    /// </summary>
    public class NWContextUnitItem : MonoBehaviour
    {
        public UIButton Button;
        public UISprite SpriteUnit;
        public UISprite SpriteBlur;
        public UISprite SelectionBorder;
        public UILabel LabelQuantity;
        public GameObject ContainerQuantitySelected;
        public UILabel LabelQuantitySelected;
    }
}
