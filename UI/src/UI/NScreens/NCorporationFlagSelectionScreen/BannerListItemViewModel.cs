/*
 * List item data for one flag emblem: its index and the front layer offsets used to draw it.
 */
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    public class BannerListItemViewModel : IListItemViewModel
    {
        public int OffsetX;
        public int OffsetY;
        public byte Index;
    }
}
