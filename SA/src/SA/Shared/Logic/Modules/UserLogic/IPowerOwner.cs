/*
 * Power provider that also takes fleet power per unit category and is given the previous power on
 * change.
 */
using SA.Shared.Logic.Parameters;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic {
    public interface IPowerOwner : IPowerProvider {
        void ChangeFleetPower(GameParameters.UnitParams.CategoryType type, long fleetPower);
        void NotifyPowerChanged(long previousPower);
    }
}
