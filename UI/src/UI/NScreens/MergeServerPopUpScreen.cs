/*
 * Merge popup subscreen bound to the subwindow parameters, reporting the PopUpMergeServer screen
 * type.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;

namespace UI.NScreens
{
    public class MergeServerPopUpScreen : QUATELORSubScreenMVVM<SubwindowScreenParameters>
    {
        public override ScreenType ScreenType
        {
            get { return ScreenType.PopUpMergeServer; }
        }
    }
}
