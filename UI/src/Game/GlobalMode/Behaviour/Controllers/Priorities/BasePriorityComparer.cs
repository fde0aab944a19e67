/*
 * Orders galaxy entities for display. Higher Category values come first, and ties inside a
 * category go to a rule for that category, with the enemy and NPC rules left to subclasses.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace Game.GlobalMode.Behaviour.Controllers.Priorities
{
    public abstract class BasePriorityComparer : IComparer<GalaxyEntity>
    {
        public int Compare(GalaxyEntity x, GalaxyEntity y)
        {
            // Returning 1 when y has the higher category places y before x, so a sort runs from
            // the highest category down. Both arguments must be non-null.
            if (y.Category > x.Category)
            {
                return 1;
            }

            if (y.Category < x.Category)
            {
                return -1;
            }


            return CompareOfSameCategory(x, y);
        }

        /// <summary>
        /// Only called when both entities share x's category.
        /// </summary>
        private int CompareOfSameCategory(GalaxyEntity x, GalaxyEntity y)
        {
            switch (x.Category)
            {
                // OwnTargeting entities are treated as equal among themselves.
                case EntityCategory.OwnTargeting: return 0;
                case EntityCategory.OthersPlayers: return CompareEnemies(x, y);
                case EntityCategory.OwnFleets: return CompareAllies(x, y);
                case EntityCategory.NPC: return CompareNpcs(x, y);
                // Other categories sort by ShowingPriority ascending.
                default: return x.ShowingPriority.CompareTo(y.ShowingPriority);
            }
        }

        protected abstract int CompareEnemies(GalaxyEntity x, GalaxyEntity y);
        protected abstract int CompareNpcs(GalaxyEntity x, GalaxyEntity y);

        /// <summary>
        /// Orders by power. With equal power the result is 0.
        /// </summary>
        private int CompareAllies(GalaxyEntity x, GalaxyEntity y)
        {
            // Own fleets sort by UserPower ascending, so 500 comes before 800.
            var xPower = x.UserPower;
            var yPower = y.UserPower;
            if (xPower < yPower)
            {
                return -1;
            }

            if (xPower > yPower)
            {
                return 1;
            }

            return 0;
        }
    }
}
