using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;

namespace Game.GlobalMode.Behaviour.Controllers.Priorities
{
    /// <summary>
    /// An NPC the player can beat sorts ahead of one the player cannot. When both are beatable or
    /// both are not, the power-based order decides.
    /// </summary>
    public class PriorityComparerByAttackPossibility : PriorityComparerByPower
    {
        protected override int CompareNpcs(GalaxyEntity x, GalaxyEntity y)
        {
            // Both entities are judged against the same player power, read once for this
            // comparison.
            var power = GameClient.Instance.User.FleetPower;
            var attackX = CanAttack(x, power);
            var attackY = CanAttack(y, power);

            if (attackX != attackY)
            {
                if (attackY)
                {
                    return 1;
                }

                return -1;
            }

            return base.CompareNpcs(x, y);
        }

        private bool CanAttack(GalaxyEntity entity, long power)
        {
            if (entity.IsNpc)
            {
                // NPCs are compared using NpcPowerLimiter and an upper bound of float.MaxValue.
                // Other entities use the default comparison. WeakUser: the entity is below the
                // range, so the player's power is the greater.
                return GalaxyPlanetUtils.IsScoreEqual(power, entity.UserPower, GameParams.Instance.NpcPowerLimiter, float.MaxValue) == GalaxyEntity.Result.WeakUser;
            }

            return GalaxyPlanetUtils.IsScoreEqual(power, entity.UserPower) == GalaxyEntity.Result.WeakUser;
        }
    }
}
