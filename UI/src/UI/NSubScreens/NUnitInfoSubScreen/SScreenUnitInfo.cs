/*
 * Registers the unit info MVVM subscreen under the UnitInfo screen type.
 */
using QUATELOR;
using QUATELOR.Screens;

namespace UI.NSubScreens.NUnitInfoSubScreen
{
    public class SScreenUnitInfo : QUATELORSubScreenMVVM<SSParamsUnitInfo>
    {
        public override ScreenType ScreenType
        {
            get { return ScreenType.UnitInfo; }
        }
    }
}
