/*
 * Carries the UnitParams of the unit whose stats UnitParamsViewModel shows; the field is public
 * and can be reassigned.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NSubScreens.NUnitInfoSubScreen
{
    public class UnitParamsViewParams : ViewParamsBase
    {
        public UnitParams UnitParams;

        public UnitParamsViewParams(UnitParams unitParams)
        {
            UnitParams = unitParams;
        }
    }
}
