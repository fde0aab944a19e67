/*
 * Computes warp figures for lists of units, always skipping units whose params category is
 * Artefact: a scaled unit count, the total volume a list asks for, and the fleet power left behind
 * when that volume exceeds available capacity. Volume and category come from GameParams by unit
 * id, and power comes from Fleet.CalculateFleetPower with the current user's bonuses. A separate
 * check tells whether a used warp slot has moved every listed unit in full. The methods share no
 * state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace Client.Helpers
{
    public static class WarpHelper
    {
        #region Общие расчеты
        /// <summary>
        /// Returns 0 for a null or empty list; otherwise sums each non-artefact count scaled by
        /// percent and rounded down, so the default percent of 1 gives the plain total.
        /// </summary>
        public static int CalculateWarpedUnits(this WarpModule twc, List<UnitInfo> units, float percent = 1f)
        {
            var totalCount = 0;
            if (units == null || units.Count == 0)
            {
                return totalCount;
            }

            foreach (var unit in units.Where(u => GameParams.Instance.GetUnitParams(u.Id).Category != UnitParams.CategoryType.Artefact))
            {
                // For example, 7 units at 0.5 give floor(3.5) = 3, while 1 unit at 0.5 gives 0 and
                // adds nothing.
                var count = (int) Math.Floor(unit.Count * percent);
                if (count <= 0)
                {
                    continue;
                }

                totalCount += count;
            }

            return totalCount;
        }

        #endregion

        #region Общие расчеты

        /// <summary>
        /// Полностью заполнен быстрый варп.
        /// </summary>
        public static bool IsFullyWarped(WarpSlot slot)
        {
            return IsFullyWarped(slot.Contents);
        }

        /// <summary>
        /// Полностью заполнен быстрый варп.
        /// </summary>
        public static bool IsFullyWarped(WarpSlotContents slotContents)
        {
            // An unused slot is never full, while a used slot with no units passes the loop and
            // counts as full.
            if (!slotContents.IsUsed)
            {
                return false;
            }

            foreach (var unit in slotContents.Units)
            {
                // A unit counts as moved only if a moved entry has the same id and exactly the
                // same count, so a partly moved stack leaves the slot not full.
                var isNotExists = !slotContents.UnitsMoved
                    .Any(unitInfo => unitInfo.Id == unit.Id && unitInfo.Count == unit.Count);
                if (isNotExists)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Расчет видимости потерь при отсутствии кс/ксо.
        /// </summary>
        public static long CalculatePotentialWarpPowerLoss(List<UnitInfo> units, long availableCapacity)
        {
            var gameClient = GameClient.Instance;
            var user = gameClient.User;
            var gameParams = GameParams.Instance;

            long powerLoss = 0;

            // отсортировать по объёму из больших в маленькие
            var sortedUnits = units.OrderByDescending(u => gameParams.GetUnitParams(u.Id).Units);
            foreach (var unit in sortedUnits)
            {
                var unitParams = gameParams.GetUnitParams(unit.Id);
                if (unitParams.Category == UnitParams.CategoryType.Artefact)
                {
                    continue;
                }

                var unitVolume = unitParams.Units;

                // Greedy fill, largest volume first: with capacity 10, volume 4 and 3 units,
                // floor(2.5) = 2 move and 1 stays, leaving capacity 2 for smaller units.
                var moved = Math.Min(unit.Count, (int) Math.Floor(availableCapacity / (double) unitVolume));
                var notMoved = unit.Count - moved;

                var unitPower = Fleet.CalculateFleetPower(unitParams, 1, user.Bonuses);
                powerLoss += notMoved * unitPower;

                // учесть в доступной вместимости отправляемые юниты
                if (moved <= 0)
                {
                    continue;
                }

                availableCapacity -= moved * unitVolume;
            }

            return powerLoss;
        }

        /// <summary>
        /// Расчет количества требуемой(отправляемой) вместимости.
        /// </summary>
        public static long CalculateRequestedCapacity(List<UnitInfo> units)
        {
            var gameParams = GameParams.Instance;

            long capacity = 0;

            // отсортировать по объёму из больших в маленькие
            var sortedUnits = units.OrderByDescending(u => gameParams.GetUnitParams(u.Id).Units);
            foreach (var unit in sortedUnits)
            {
                var unitParams = gameParams.GetUnitParams(unit.Id);
                if (unitParams.Category == UnitParams.CategoryType.Artefact)
                {
                    continue;
                }

                var unitVolume = unitParams.Units;
                // The sum does not depend on order, so the sort above does not change the result.
                var unitCapacity = unitVolume * unit.Count;

                capacity += unitCapacity;
            }

            return capacity;
        }
        #endregion
    }
}
