/*
 * Ranks enemies by closeness to the user's Power and NPCs by closeness to a matchmaking target,
 * preferring NPCs at or below that target. PriorityComparerByAttackPossibility builds on its NPC
 * rule.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using System;

namespace Game.GlobalMode.Behaviour.Controllers.Priorities
{
    public class PriorityComparerByPower : BasePriorityComparer
    {
        protected override int CompareEnemies(GalaxyEntity x, GalaxyEntity y)
        {
            User user = GameClient.Instance.User;
            // Uses user.Power here, not FleetPower. Equal gaps fall back to ShowingPriority.
            var bx = Math.Abs(x.UserPower - user.Power);
            var by = Math.Abs(y.UserPower - user.Power);
            if (bx == by)
            {
                return x.ShowingPriority.CompareTo(y.ShowingPriority);
            }

            return Math.Sign(bx - by);
        }

        protected override int CompareNpcs(GalaxyEntity x, GalaxyEntity y)
        {
            User user = GameClient.Instance.User;
            var expectedNpcPower = (long)(GameParams.Instance.NpcMatchmakingPowerTarget * user.FleetPower);
            var bx = x.UserPower - expectedNpcPower;
            var by = y.UserPower - expectedNpcPower;
            if (bx == by)
            {
                return x.ShowingPriority.CompareTo(y.ShowingPriority);
            }

            // With a target of 1000, an NPC at 800 (gap -200) sorts before one at 1100 (gap 100).
            // Two NPCs above the target order by distance, so 1100 comes before 1300.
            if (bx <= 0 && by > 0)
            {
                return -1;
            }

            if (by <= 0 && bx > 0)
            {
                return 1;
            }

            return Math.Sign(Math.Abs(bx) - Math.Abs(by));
        }
    }
}
