/*
 * Computes flight duration, distance and antimatter fuel cost for a set of fleet units travelling
 * between two planets. Distance is the raw planet distance scaled by GlobalDistanceCoef. Duration
 * is that distance divided by the slowest boosted unit speed, then divided by the speed factor
 * clamped to the range MinSpeedFactor to 1, and it is floored at FlightMinTimeS. Fuel for each
 * unit is its boosted fuel scaled by the speed factor and by the ratio of fleet speed to its own
 * speed, rounded up, then multiplied by its count. Overloads that take UnitInfo resolve parameters
 * through GameParams first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public static class FlightUtilities
    {
        public static float CalculateTime(User user, IEnumerable<Fleet.Unit> units, PlanetId fromTarget, PlanetId toTarget, float speedFactor)
        {
            return (float) CalculateTimeInternal(user, units, fromTarget, toTarget, speedFactor);
        }

        public static TimeSpan CalculateTimeSpan(User user, IEnumerable<Fleet.Unit> units, PlanetId fromTarget, PlanetId toTarget, float speedFactor)
        {
            return TimeSpan.FromSeconds((double) CalculateTimeInternal(user, units, fromTarget, toTarget, speedFactor));
        }

        /// <summary>
        /// Возвращает время полета (без бонусов) в секундах
        /// </summary>
        public static float CalculatePlainFlightTime(PlanetId fromTarget, PlanetId toTarget)
        {
            var distance = (float) CalculateDistance(fromTarget, toTarget);
            // Uses the fixed probe speed, with no user bonuses and no speed factor. For example,
            // distance 500 at ProbeSpeed 10 gives 50 seconds, unless FlightMinTimeS is larger.
            var time = Math.Max(GameParams.Instance.FlightMinTimeS, distance / PlainFlight.ProbeSpeed);
            return time;
        }

        /// <summary>
        /// Возвращает время полета (без бонусов)
        /// </summary>
        public static TimeSpan CalculatePlainFlightSpan(PlanetId fromTarget, PlanetId toTarget)
        {
            return TimeSpan.FromSeconds(CalculatePlainFlightTime(fromTarget, toTarget));
        }

        private static decimal CalculateTimeInternal(User user, IEnumerable<Fleet.Unit> units, PlanetId fromTarget, PlanetId toTarget, float speedFactor)
        {
            // The units are materialized once so the emptiness check and the speed scan do not
            // enumerate the source twice. An empty fleet returns 0, not the minimum time.
            var unitList = units.ToList();
            if (!unitList.Any())
            {
                return 0;
            }

            var speed = DetermineMaxPossibleFleetSpeed(user, unitList);
            // Speed is 0 when every unit has a zero count, because DefaultIfEmpty yields 0. This
            // guard also prevents division by zero.
            if (speed <= 0)
            {
                SharedLogs.Instance.LogError("Max possible fleet speed is less then 0");
                return 0;
            }

            var distance = CalculateDistance(fromTarget, toTarget);
            var time = distance / speed;
            // Worked example: distance 1000 at speed 50 gives 20; with speed factor 0.5 this
            // becomes 40 seconds, and the result is then floored at FlightMinTimeS.
            var flightTime = time / CorrectSpeedFactor(speedFactor);
            var result = Math.Max(GameParams.Instance.FlightMinTimeS, flightTime);
            return result;
        }

        [UsedImplicitly]
        public static int DetermineMaxPossibleFleetSpeed(User user, IEnumerable<UnitInfo> unitInfos)
        {
            return DetermineMaxPossibleFleetSpeed(user, unitInfos.ConvertUnitInfosToUnits());
        }

        /// <summary>
        /// Returns the minimum boosted speed among units with a positive count, so the slowest unit
        /// sets the fleet's pace. It returns 0 when no unit qualifies.
        /// </summary>
        public static int DetermineMaxPossibleFleetSpeed(User user, IEnumerable<Fleet.Unit> units)
        {
            return units.Where(unit => unit.Count > 0)
                .Select(targetUnit => user.Bonuses.ApplyBonusTo(targetUnit.Params.Speed, BoostTypes.SpeedUpUnits, targetUnit.Params.Id))
                .DefaultIfEmpty()
                .Min();
        }

        public static long CalculateFuel(User user, IEnumerable<UnitInfo> unitInfos, PlanetId fromTarget, PlanetId toTarget, float speedFactor)
        {
            return CalculateFuel(user, unitInfos.ConvertUnitInfosToUnits(), fromTarget, toTarget, speedFactor);
        }

        public static long CalculateFuel(User user, IEnumerable<Fleet.Unit> units, PlanetId fromTarget, PlanetId toTarget, float speedFactor)
        {
            var unitList = units.ToList();
            // Time is computed first only to feed the overload below, using the same materialized
            // list.
            var time = CalculateTime(user, unitList, fromTarget, toTarget, speedFactor);
            return CalculateFuel(user, unitList, time, speedFactor);
        }

        public static long CalculateFuel(User user, IEnumerable<Fleet.Unit> units, float time, float speedFactor)
        {
            var unitList = units.ToList();
            var maxSpeed = DetermineMaxPossibleFleetSpeed(user, unitList);
            // The decimal sum is truncated to long by the cast below.
            var sum = unitList.Sum(unit => UnitFuelConsumption(user, unit.Params, unit.Count, time, speedFactor, maxSpeed));
            return (long) sum;
        }

        private static decimal UnitFuelConsumption(User user, [NotNull] UnitParams unitParams, int count, float time, float speedFactor, int maxFleetSpeed)
        {
            // A unit with no positive base speed is logged and contributes no fuel, which avoids
            // dividing by zero in the cost formula.
            if (unitParams.Speed <= 0)
            {
                SharedLogs.Instance.LogError(unitParams.Id + " speed is " + unitParams.Speed);
                return 0;
            }

            var boostedFuel = user.Bonuses.ApplyBonusTo(unitParams.Fuel, BoostTypes.FuelDiscount, string.Empty);
            var boostedUnitSpeed = user.Bonuses.ApplyBonusTo(unitParams.Speed, BoostTypes.SpeedUpUnits, unitParams.Id);

            // The speed factor here is the raw value, not the clamped one used for time. Example:
            // fuel 10, factor 1, fleet speed 50, own boosted speed 100 gives ceil(5) = 5 per unit.
            var cost = Math.Ceiling(boostedFuel * (decimal) speedFactor * maxFleetSpeed / boostedUnitSpeed);

            return cost * count;
        }
        
        public static bool HasEnoughFuel(IEnumerable<UnitInfo> unitInfos, Modules.UserLogic.UserPlanetLogic.UserPlanet fromPlanet, PlanetId toPlanet, float speedFactor)
        {
            var cost = CalculateFuel(fromPlanet.User, unitInfos.ConvertUnitInfosToUnits(), fromPlanet.Id, toPlanet, speedFactor);
            // Builds the antimatter requirement equal to the computed cost and returns the
            // negation of the planet's IsLess check against it.
            var enough = fromPlanet.Resources.IsLess(Resources.Create(Resources.Type.AM, cost), true);
            return !enough;
        }

        public static decimal CalculateDistance(PlanetId fromTarget, PlanetId toTarget)
        {
            var rawDistance = (decimal) fromTarget.GetDistanceTo(toTarget);
            return rawDistance * GameParams.Instance.GlobalDistanceCoef;
        }

        private static decimal CorrectSpeedFactor(float speedFactor)
        {
            // Clamping means factors above 1 cannot shorten a flight; for example, 1.5 acts as 1.
            return (decimal)speedFactor.Clamp(GameParams.Instance.MinSpeedFactor, 1f);
        }

        private static IEnumerable<Fleet.Unit> ConvertUnitInfosToUnits(this IEnumerable<UnitInfo> unitInfos)
        {
            // Lazy projection, so parameters are looked up again on every enumeration.
            return unitInfos.Select(unitInfo => new Fleet.Unit(GameParams.Instance.GetUnitParams(unitInfo.Id), unitInfo.Count));
        }

        private static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
        {
            if (val.CompareTo(min) < 0)
            {
                return min;
            }

            if (val.CompareTo(max) > 0)
            {
                return max;
            }

            return val;
        }
    }
}
