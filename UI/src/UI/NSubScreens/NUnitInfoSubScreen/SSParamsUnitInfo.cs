/*
 * Carries the unit parameters that the unit info view and view model read through ViewParams.
 */
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NSubScreens.NUnitInfoSubScreen
{
    public class SSParamsUnitInfo : SubwindowScreenParameters
    {
        public UnitParams UnitParams;

        public SSParamsUnitInfo(UnitParams unitParams)
        {
            UnitParams = unitParams;
        }
    }
}
