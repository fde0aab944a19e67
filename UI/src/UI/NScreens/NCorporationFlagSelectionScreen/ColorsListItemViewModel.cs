/*
 * List item data for one color choice: the color and the right panel it belongs to.
 */
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using UnityEngine;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    public class ColorsListItemViewModel : IListItemViewModel
    {
        public Color CurrentColor;
        public ICorporationFlagSelectionRightPanel RightPanel;
    }
}
