/*
 * Adds units to the user's planet in three categories (combat, defense and civil), each with a
 * build-time budget in seconds scaled by UnitsCoefficient. Within each category the unit types are
 * sorted ascending: combat and defense by damage, civil by hit points. AddFleet gives each type as
 * many units as its budget covers, and it stops at the first type that gets none.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using System;
using System.Linq;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public sealed class Cheat_CreateFleet : Cheat_EntityBaseCmd
    {
        /// <summary>
        /// Multiplies all three time budgets before they are truncated to whole seconds.
        /// </summary>
        [MessagePack.Key(0)] public double UnitsCoefficient { get; set; } = 1.0;

        public Cheat_CreateFleet()
        {
        }

        [MessagePack.Key(1)] public double BattleUnitsTimeS { get; set; }
        [MessagePack.Key(2)] public double DefenseUnitsTimeS { get; set; }
        [MessagePack.Key(3)] public double CivilUnitsTimeS { get; set; }

        public override VoidResult Execute(User user)
        {
            var baseResult = base.Execute(user);
            if (baseResult.ErrorCode != Results.ErrorCode.None)
                return baseResult;

            var planet = user.Planets.Planet;
            var gameParams = GameParams.Instance;

            // The product is truncated, so 3600.9 seconds becomes 3600.
            int battleUnititesTimeS = (int)(BattleUnitsTimeS * UnitsCoefficient);
            IOrderedEnumerable<UnitParams> battleUnitts = gameParams.Units.Where(unit => unit.Category == UnitParams.CategoryType.Combat).OrderBy(x => x.Damage);
            AddFleet(battleUnitts, battleUnititesTimeS, planet);

            int defenseUnititesTimeS = (int)(DefenseUnitsTimeS * UnitsCoefficient);
            IOrderedEnumerable<UnitParams> defenseUnitts = gameParams.Units.Where(unit => unit.Category == UnitParams.CategoryType.Defense).OrderBy(x => x.Damage);
            AddFleet(defenseUnitts, defenseUnititesTimeS, planet);

            int civilUnititesTimeS = (int)(CivilUnitsTimeS * UnitsCoefficient);
            IOrderedEnumerable<UnitParams> civilUnitts = gameParams.Units.Where(unit => unit.Category == UnitParams.CategoryType.Civil).OrderBy(x => x.Hp);
            AddFleet(civilUnitts, civilUnititesTimeS, planet);
            return VoidResult.CreateSuccess();
        }

        /// <summary>
        /// Each type is measured against the whole budget, because nothing is subtracted between
        /// types. For example, a target of 3600 with unit times 60, 120 and 5000 gives 60, then 30,
        /// then 0, which stops the loop. Any later type with a shorter time is skipped after that
        /// stop.
        /// </summary>
        private void AddFleet(IOrderedEnumerable<UnitParams> units, int targetTimeS, UserPlanet planet)
        {
            double consumerTimeMultiplier = GameParams.Instance.DebugTimeMultiplier;
            // A zero or negative debug multiplier is treated as 1 so it cannot zero out the count.
            if (consumerTimeMultiplier <= 0.0)
            {
                consumerTimeMultiplier = 1.0;
            }

            foreach (var unitParams in units)
            {
                int unitsToAdd = (int)Math.Floor(targetTimeS * consumerTimeMultiplier / unitParams.Time);
                if (unitsToAdd != 0)
                {
                    AddUnit(planet, unitParams.Id, unitsToAdd);
                }
                else
                {
                    break;
                }
            }
        }
    }
}
