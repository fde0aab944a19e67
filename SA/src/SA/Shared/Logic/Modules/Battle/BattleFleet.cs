/*
 * Splits one side's units into three lists of battle stacks by category (military, defense and
 * civil) and gives the combat code several ways to walk the stacks that still have HP.
 * ConvertFleetToBattleFleet builds and sorts the lists from a Fleet. Defense and DefenseAll give
 * one-pass target lists. The round-robin enumerators keep cycling through the living stacks and
 * count a round on each new pass. After battle, ConvertDeadUnitsToUnitInfo compares the original
 * Fleet with the surviving stacks to report losses. FleetRounds and DefenceRounds only ever grow,
 * so they keep adding up for as long as enumerators run on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.Battle
{
    public class BattleFleet
    {
        /// <summary>
        /// Dead stacks are never removed from these lists; every iterator below skips a stack whose
        /// HpCurrent is zero or less.
        /// </summary>
        public readonly List<BattleUnitStack> MilitaryUnits = new List<BattleUnitStack>();
        public readonly List<BattleUnitStack> DefenseUnits = new List<BattleUnitStack>();
        public readonly List<BattleUnitStack> CivilUnits = new List<BattleUnitStack>();

        /// <summary>
        /// Instances are created only through ConvertFleetToBattleFleet.
        /// </summary>
        private BattleFleet()
        {
        }

        /// <summary>
        /// The military and civil enumerators increment FleetRounds, and the defense enumerator
        /// increments DefenceRounds, each time their index is 0 at the top of a loop step.
        /// </summary>
        public int FleetRounds { get; private set; }
        public int DefenceRounds { get; private set; }

        /// <summary>
        /// Sums HpCurrent over every stack in all three lists, dead stacks included.
        /// </summary>
        public long TotalHp {
            get {
                return MilitaryUnits.Sum(u => u.HpCurrent) + 
                       DefenseUnits.Sum(u => u.HpCurrent) + 
                       CivilUnits.Sum(u => u.HpCurrent);
            }
        }
        
        /// <summary>
        /// Yields the living stacks of the first tier that has any. Military stacks come first;
        /// defense stacks come only if no military stack was alive, and civil stacks only if
        /// neither was. For example, with all military stacks at 0 HP and two defense stacks alive,
        /// it yields those two and never reaches civil. It is evaluated lazily, so it reflects HP
        /// as it stands during enumeration.
        /// </summary>
        public IEnumerable<BattleUnitStack> Defense()
        {
            bool anyLeft = false;
            foreach (BattleUnitStack unit in MilitaryUnits)
            {
                if (unit.HpCurrent <= 0)
                    continue;
                anyLeft = true;
                yield return unit;
            }
            // anyLeft is true once the military loop has yielded anything, and that ends the
            // sequence before defense.
            if (anyLeft)
                yield break;
            foreach (BattleUnitStack unit in DefenseUnits)
            {
                if (unit.HpCurrent <= 0)
                    continue;
                anyLeft = true;
                yield return unit;
            }
            if (anyLeft)
                yield break;
            foreach (BattleUnitStack unit in CivilUnits)
            {
                if (unit.HpCurrent <= 0)
                    continue;
                yield return unit;
            }
        }

        /// <summary>
        /// Yields every living stack from all three lists in military, defense, civil order, with
        /// no tier cutoff.
        /// </summary>
        public IEnumerable<BattleUnitStack> DefenseAll()
        {
            foreach (BattleUnitStack unit in MilitaryUnits)
            {
                if (unit.HpCurrent <= 0)
                    continue;
                yield return unit;
            }
            foreach (BattleUnitStack unit in DefenseUnits)
            {
                if (unit.HpCurrent <= 0)
                    continue;
                yield return unit;
            }
            foreach (BattleUnitStack unit in CivilUnits)
            {
                if (unit.HpCurrent <= 0)
                    continue;
                yield return unit;
            }
        }

        /// <summary>
        /// Cycles through living military stacks until none has HP, then through civil stacks;
        /// defense stacks are not included. Liveness is re-checked on every MoveNext. Trace for
        /// military A (alive), B (dead), C (alive): index 0 gives FleetRounds=1 and yields A; index
        /// 1 skips B and yields C; index 3 wraps to 0, so the next step gives FleetRounds=2 and
        /// yields A.
        /// </summary>
        public IEnumerator<BattleUnitStack> FleetUnitsEnumerator()
        {
            int militaryFleetIndex = 0;
            int civilIndex = 0;
            while (MilitaryUnits.Any(u => u.HpCurrent > 0))
            {
                if (militaryFleetIndex == 0)
                    FleetRounds++;
                // If only dead stacks remain past the index, the index reaches Count and that step
                // yields nothing before wrapping to 0.
                while (militaryFleetIndex < MilitaryUnits.Count && MilitaryUnits[militaryFleetIndex].HpCurrent <= 0)
                    militaryFleetIndex++;
                if (militaryFleetIndex < MilitaryUnits.Count)
                    yield return MilitaryUnits[militaryFleetIndex];
                militaryFleetIndex++;
                if (militaryFleetIndex >= MilitaryUnits.Count)
                    militaryFleetIndex = 0;
            }

            // Starts only once no military stack has HP. Because civilIndex starts at 0, the first
            // civil pass also increments FleetRounds.
            while (CivilUnits.Any(u => u.HpCurrent > 0))
            {
                if (civilIndex == 0)
                    FleetRounds++;
                while (civilIndex < CivilUnits.Count && CivilUnits[civilIndex].HpCurrent <= 0)
                    civilIndex++;
                if (civilIndex < CivilUnits.Count)
                    yield return CivilUnits[civilIndex];
                civilIndex++;
                if (civilIndex >= CivilUnits.Count)
                    civilIndex = 0;
            }
        }

        /// <summary>
        /// Same cycling as the military phase above, with no civil phase afterwards.
        /// </summary>
        public IEnumerator<BattleUnitStack> MilitaryFleetUnitsEnumerator()
        {
            int militaryFleetIndex = 0;
            while (MilitaryUnits.Any(u => u.HpCurrent > 0))
            {
                if (militaryFleetIndex == 0)
                    FleetRounds++;
                while (militaryFleetIndex < MilitaryUnits.Count && MilitaryUnits[militaryFleetIndex].HpCurrent <= 0)
                    militaryFleetIndex++;
                if (militaryFleetIndex < MilitaryUnits.Count)
                    yield return MilitaryUnits[militaryFleetIndex];
                militaryFleetIndex++;
                if (militaryFleetIndex >= MilitaryUnits.Count)
                    militaryFleetIndex = 0;
            }
        }

        /// <summary>
        /// Civil-only cycling; its passes also increment FleetRounds.
        /// </summary>
        public IEnumerator<BattleUnitStack> CivilFleetUnitsEnumerator()
        {
            int civilIndex = 0;
            while (CivilUnits.Any(u => u.HpCurrent > 0))
            {
                if (civilIndex == 0)
                    FleetRounds++;
                while (civilIndex < CivilUnits.Count && CivilUnits[civilIndex].HpCurrent <= 0)
                    civilIndex++;
                if (civilIndex < CivilUnits.Count)
                    yield return CivilUnits[civilIndex];
                civilIndex++;
                if (civilIndex >= CivilUnits.Count)
                    civilIndex = 0;
            }
        }

        /// <summary>
        /// Defense-only cycling; its passes increment DefenceRounds.
        /// </summary>
        public IEnumerator<BattleUnitStack> DefenseUnitsEnumerator()
        {
            int defenseIndex = 0;
            while (DefenseUnits.Any(u => u.HpCurrent > 0))
            {
                if (defenseIndex == 0)
                    DefenceRounds++;
                while (defenseIndex < DefenseUnits.Count && DefenseUnits[defenseIndex].HpCurrent <= 0)
                    defenseIndex++;
                if (defenseIndex < DefenseUnits.Count)
                    yield return DefenseUnits[defenseIndex];
                defenseIndex++;
                if (defenseIndex >= DefenseUnits.Count)
                    defenseIndex = 0;
            }
        }
 
        /// <summary>
        /// combatFleet must be a Fleet, or the cast throws. Each Fleet.Unit becomes one stack, and
        /// any category other than Civil or Defense is filed as military.
        /// </summary>
        public static BattleFleet ConvertFleetToBattleFleet(ICombatFleet combatFleet, PlanetId homePlanetId)
        {
            BattleFleet f = new BattleFleet();
            Fleet fleet = (Fleet)combatFleet;
            foreach (Fleet.Unit unit in fleet.Units)
            {
                BattleUnitStack b = new BattleUnitStack();
                // Every stack built here gets the fleet's bonus applicator and homePlanetId as its
                // owner.
                b.Init(unit.Params, fleet.BonusApplicator, unit.Count, homePlanetId);
                if (unit.Params.Category == UnitParams.CategoryType.Civil)
                {
                    f.CivilUnits.Add(b);
                }
                else if (unit.Params.Category == UnitParams.CategoryType.Defense)
                {
                    f.DefenseUnits.Add(b);
                }
                else
                {
                    f.MilitaryUnits.Add(b);
                }
            }

            // Sorts ascending by Params.Units. When two stacks tie and have different owners, the
            // stack whose x is owned by homePlanetId is placed first.
            f.MilitaryUnits.Sort((x, y) =>
            {
                int comparison = x.Params.Units.CompareTo(y.Params.Units);
                if (comparison == 0 && x.OwnerId != y.OwnerId && x.OwnerId == homePlanetId)
                    comparison = -1;
                return comparison;
            });
            f.DefenseUnits.Sort((x, y) => { return x.Params.Units.CompareTo(y.Params.Units); });
            f.CivilUnits.Sort((x, y) => { return x.Params.Units.CompareTo(y.Params.Units); });
            return f;
        }

        /// <summary>
        /// For each unit in the combatant's original fleet, finds the first stack with the same
        /// Params.Id owned by combatant.PlanetId. It records count minus CountCurrent as the number
        /// lost: 10 at the start and 7 left records 3. Units with no losses are skipped. All
        /// entries go under one key, the planet id string, and the dictionary is empty if nothing
        /// was lost.
        /// </summary>
        public static Dictionary<string, List<UnitInfo>> ConvertDeadUnitsToUnitInfo(Combatant combatant,
            BattleFleet fleetLeft)
        {
            List<BattleUnitStack> leftUnits = fleetLeft.MilitaryUnits.Concat(fleetLeft.DefenseUnits).Concat(fleetLeft.CivilUnits).ToList();
            Dictionary<string, List<UnitInfo>> diedUnitsInfo = new Dictionary<string, List<UnitInfo>>();
            PlanetId homePlanetId = combatant.PlanetId;
            string key = homePlanetId.ToString();
            foreach (Fleet.Unit unit in combatant.Fleet.Units)
            {
                BattleUnitStack leftUnit =
                    leftUnits.FirstOrDefault(u => u.Params.Id == unit.Params.Id && u.OwnerId == homePlanetId);
                if (leftUnit != null && unit.Count - leftUnit.CountCurrent == 0)
                    continue;
                int countDied = unit.Count;
                // With no matching stack, the whole original count is recorded as lost.
                if (leftUnit != null)
                    countDied -= (int) leftUnit.CountCurrent;
                List<UnitInfo> levelUnits;
                if (!diedUnitsInfo.TryGetValue(key, out levelUnits))
                    diedUnitsInfo.Add(key, levelUnits = new List<UnitInfo>());
                levelUnits.Add(new UnitInfo()
                {
                    Id = unit.Params.Id,
                    Count = countDied
                });
            }

            return diedUnitsInfo;
        }
    }
}
