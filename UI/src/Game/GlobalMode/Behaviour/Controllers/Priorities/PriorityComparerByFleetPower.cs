/*
 * Ranks enemies and NPCs alike by how close their UserPower is to the player's fleet power divided
 * by FirepowerFromPriceCoeff. The nearest comes first, and ShowingPriority breaks ties.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;

namespace Game.GlobalMode.Behaviour.Controllers.Priorities
{
    public class PriorityComparerByFleetPower : BasePriorityComparer
    {
        protected override int CompareEnemies(GalaxyEntity x, GalaxyEntity y)
        {
            // The quotient is truncated to long before any comparison.
            var power = (long)(GameClient.Instance.User.FleetPower / GameParams.Instance.FirepowerFromPriceCoeff);

            // Absolute gap computed without Math.Abs. With power 1000, an entity at 900 gives 100
            // and one at 1200 gives 200, so the one at 900 sorts first.
            var balanceX = x.UserPower >= power ? x.UserPower - power : power - x.UserPower;
            var balanceY = y.UserPower >= power ? y.UserPower - power : power - y.UserPower;

            if (balanceX < balanceY)
            {
                return -1;
            }

            if (balanceX > balanceY)
            {
                return 1;
            }

            return x.ShowingPriority.CompareTo(y.ShowingPriority);
        }

        protected override int CompareNpcs(GalaxyEntity x, GalaxyEntity y)
        {
            // Same rule as CompareEnemies, repeated here.
            var power = (long)(GameClient.Instance.User.FleetPower / GameParams.Instance.FirepowerFromPriceCoeff);
            var balanceX = x.UserPower >= power ? x.UserPower - power : power - x.UserPower;
            var balanceY = y.UserPower >= power ? y.UserPower - power : power - y.UserPower;
            // An equal gap falls through to
            // ShowingPriority.
            if (balanceX < balanceY)
            {
                return -1;
            }

            if (balanceX > balanceY)
            {
                return 1;
            }

            return x.ShowingPriority.CompareTo(y.ShowingPriority);
        }
    }
}
