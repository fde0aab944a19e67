/*
 * Carries the unit repair that the current-repair screen's view and view model read through
 * ViewParams.
 */
using QUATELOR.Screens;

namespace UI.NSubScreens.NTwcCurrentRepairSubScreen
{
    public class SSParamsCurentRepair : SubwindowScreenParameters
    {
        public SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings.UnitRepair UnitRepair;

        public SSParamsCurentRepair(SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings.UnitRepair unitRepair)
        {
            UnitRepair = unitRepair;
        }
    }
}
