/*
 * Supplies a power value taken from a GalaxyEntity's UserPower when constructed, which GetPower
 * keeps returning. ChangeFleetPower only writes a log line and NotifyPowerChanged does nothing, so
 * neither alters the stored power.
 */
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.Battle
{
    public class BattlePredictionUser : IPowerOwner, IPowerProvider
    {
        private long _power;
        public BattlePredictionUser(GalaxyEntity entity)
        {
            _power = entity.UserPower;
        }

        public void ChangeFleetPower(UnitParams.CategoryType type, long fleetPower)
        {
            SharedLogs.Instance.Log("Need change fleet power");
        }

        public void NotifyPowerChanged(long previousPower)
        {
        }

        public long GetPower()
        {
            return _power;
        }
    }
}
