/*
 * Registers the current-repair MVVM subscreen under the TwcCurrentRepair screen type, with
 * SSParamsCurentRepair as its parameters.
 */
using QUATELOR;
using QUATELOR.Screens;

namespace UI.NSubScreens.NTwcCurrentRepairSubScreen
{
    public class SScreenCurrentRepair : QUATELORSubScreenMVVM<SSParamsCurentRepair>
    {
        public override ScreenType ScreenType
        {
            get { return ScreenType.TwcCurrentRepair; }
        }
    }
}
