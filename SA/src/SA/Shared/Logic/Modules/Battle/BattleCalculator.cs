/*
 * Resolves a fight between an attacking and a defending combatant and turns the outcome into a
 * BattleResult. Battle checks its inputs, then PerformBattle records the starting units, converts
 * both fleets to BattleFleet objects, runs the pass loop, and reads back dead units, efficiency,
 * auto-restored defense and damage totals. In each pass, units drawn from the fleets' enumerators
 * strike through PerformAttack and Attack, which pick a target. CalculateDamage then applies any
 * rapid-fire multiplier and lowers the target stack's HP in place. The only state the calculator
 * keeps is the rapid-fire table built once in the constructor and the EnableLogs switch; the
 * static helpers compute debris, recycled debris and efficiency.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.Battle
{
    /// <summary>
    /// The BattleFleet objects handed to a battle are changed by it: HP is lowered on their unit
    /// stacks as strikes land.
    /// </summary>
    public sealed class BattleCalculator : IBattleCalculator
    {
        /// <summary>
        /// Maps a striking unit id to target unit ids and the rapid-fire value against each. Only
        /// values above zero are stored, so a missing inner key means no rapid fire.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, long>> _rapidFiresTable;

        /// <summary>
        /// Without an argument, the shared GameParams.Instance is used. Every unit id in Units gets
        /// a row, possibly an empty one, so lookups in Attack and CalculateDamage miss only for ids
        /// that are not in Units.
        /// </summary>
        public BattleCalculator([CanBeNull] GameParams gameParams = null)
        {
            gameParams = gameParams ?? GameParams.Instance;
            _rapidFiresTable = new Dictionary<string, Dictionary<string, long>>();
            var units = gameParams.Units;
            foreach (var unit in units)
            {
                // Indexer assignment, so a repeated unit id keeps the row built last.
                _rapidFiresTable[unit.Id] = units
                    .Where(otherUnit => gameParams.GetRapidFire(unit, otherUnit) > 0)
                    .ToDictionary(otherUnit => otherUnit.Id,
                                        otherUnit => gameParams.GetRapidFire(unit, otherUnit));
            }
        }
        /// <summary>
        /// Gates every SharedLogs call in this class; the interpolated log strings are built only
        /// when it is true.
        /// </summary>
        public bool EnableLogs = false;

        #region Battle

        /// <summary>
        /// A missing fleet decides the fight without any rounds. A null attacker fleet gives
        /// Defeat; otherwise a null defender fleet gives Win. If both are null the result is
        /// Defeat, because the attacker is checked first. These early results set nothing else on
        /// the BattleResult.
        /// </summary>
        public BattleResult Battle(Combatant attacker, DefendingCombatant defender)
        {
            if (attacker == null) throw new ArgumentNullException(nameof(Combatant));
            if (defender == null) throw new ArgumentNullException(nameof(DefendingCombatant));

            if (attacker.Fleet == null) return new BattleResult {Result = BattleReport.ResultType.Defeat};
            if (defender.Fleet == null) return new BattleResult {Result = BattleReport.ResultType.Win};

            return PerformBattle(attacker, defender);
        }

        #endregion

        #region PerformBattle

        /// <summary>
        /// Builds the full report for two combatants. Starting units are read from the combatants'
        /// Fleet objects before the round loop runs, and the timer covers the whole method.
        /// </summary>
        BattleResult PerformBattle(Combatant attacker, DefendingCombatant defender)
        {
            var attackerPlanetId = attacker.PlanetId;
            var defenderPlanetId = defender.PlanetId;
            var watch = SharedDiagnostics.Instance.StartTimerInstance();
            // Both maps are keyed by the combatant's own planet id, which is why the lookups below
            // use attackerPlanetId and defenderPlanetId.
            var attackerUnitInfos = GetUnitInfos(attacker);
            var defenderUnitInfos = GetUnitInfos(defender);
            var wasBattlePerformed = false;
            BattleReport.ResultType result;
            Dictionary<string, List<UnitInfo>> attackerDeadUnits = null;
            Dictionary<string, List<UnitInfo>> defenderDeadUnits = null;
            ContributedDamage contributedDamage;
            BattleLoopStat battleLoopStat;

            // Count is zero only when the defender's fleet has no sub-fleet of type Fleet. A Fleet
            // with no units still yields one entry and goes through the round loop.
            if (defenderUnitInfos.Count == 0)
            {
                result = BattleReport.ResultType.Win;
                battleLoopStat = new BattleLoopStat();

                if (EnableLogs)
                {
                    SharedLogs.Instance.Log($"No enemy units. Skipping battle rounds.");
                }
                // Fixed scores: the attacker keeps everything and the defender nothing.
                // UserPowerDif is not set in this branch, so the values copied below are whatever
                // the combatants already held.
                attacker.Efficiency = 100f;
                defender.Efficiency = 0f;
                contributedDamage = new ContributedDamage();
            }
            else
            {
                // The loop works on these BattleFleet objects. HP loss is recorded on them, and
                // dead units, efficiency and round counts are read back from them afterward.
                var attackerBattleFleet = BattleFleet.ConvertFleetToBattleFleet(attacker.Fleet, attackerPlanetId);
                var defenderBattleFleet = BattleFleet.ConvertFleetToBattleFleet(defender.Fleet, defenderPlanetId);

                result = PerformBattle(attackerBattleFleet, defenderBattleFleet, out contributedDamage, out battleLoopStat);
                wasBattlePerformed = true;

                attackerDeadUnits = BattleFleet.ConvertDeadUnitsToUnitInfo(attacker, attackerBattleFleet);
                defenderDeadUnits = BattleFleet.ConvertDeadUnitsToUnitInfo(defender, defenderBattleFleet);

                attacker.Efficiency = CalculateEfficiency(attacker, attackerBattleFleet);
                defender.Efficiency = CalculateEfficiency(defender, defenderBattleFleet);
            }

            // Stays null for an NPC defender or when no battle ran. Otherwise only dead
            // Defense-category units can come back.
            var resurrectedUnits = defender.IsNpc || defenderDeadUnits == null
                ? null
                : CalculateDefenseAutoRestoredCount(defenderDeadUnits.Values.SelectMany(d => d));

            // Attacker.StartUnits indexes the map directly, while the defender's entry falls back
            // to an empty list. Efficiency is truncated to int, so 66.7 becomes 66. Damage totals
            // are cast from long to ulong.
            var battleResult = new BattleResult
            {
                Attacker =
                {
                    StartUnits = attackerUnitInfos[attackerPlanetId.ToString()],
                    ShipUnitsPower = attacker.Fleet.ShipUnitsPower,
                    DefenseUnitsPower = attacker.Fleet.DefenseUnitsPower,
                    Technologies = attacker.Technologies,
                    Boosts = attacker.Boosts,
                    UserPowerBeforeBattle = attacker.CombatantPower,
                    Efficiency = (int) attacker.Efficiency,
                    DefenseUnitsDamage = (ulong) contributedDamage.AttackerDefenseContributedDamage,
                    FleetDamage = (ulong) contributedDamage.AttackerFleetContributedDamage
                },

                Defender =
                {
                    StartUnits = defenderUnitInfos.GetValueOrDefault(defenderPlanetId.ToString()) ?? new List<UnitInfo>(),
                    ShipUnitsPower = defender.Fleet.ShipUnitsPower,
                    DefenseUnitsPower = defender.Fleet.DefenseUnitsPower,
                    Technologies = defender.Technologies,
                    Boosts = defender.Boosts,
                    UserPowerBeforeBattle = defender.CombatantPower,
                    Efficiency = (int) defender.Efficiency,
                    DefenseUnitsDamage = (ulong) contributedDamage.DefenderDefenseContributedDamage,
                    FleetDamage = (ulong) contributedDamage.DefenderFleetContributedDamage
                },
                Result = result,
                WasBattlePerformed = wasBattlePerformed
            };
            // GetValueOrDefault gives null when the dead-unit map has no entry for the planet id.
            // An empty list is used only when no battle ran.
            battleResult.Attacker.DeadUnits = attackerDeadUnits != null
                ? attackerDeadUnits.GetValueOrDefault(attackerPlanetId.ToString())
                : new List<UnitInfo>();
            battleResult.Defender.DeadUnits = defenderDeadUnits != null
                ? defenderDeadUnits.GetValueOrDefault(defenderPlanetId.ToString())
                : new List<UnitInfo>();
            battleResult.Defender.ResurrectedUnits = resurrectedUnits;
            // Holds the value CalculateEfficiency wrote after a fought battle, truncated to int.
            battleResult.Attacker.UserPowerDif = (int) attacker.UserPowerDif;
            battleResult.Defender.UserPowerDif = (int) defender.UserPowerDif;
            battleResult.BattleLoopStat = battleLoopStat;

            SharedDiagnostics.Instance.StopTimerInstance(SharedDiagnostics.Timers.Battle, watch);
            return battleResult;
        }

        /// <summary>
        /// Runs passes until the attacker has no next unit, or the defender has no unit of any kind
        /// to act. In each pass, one attacker unit strikes with kickback, then the next military
        /// defender unit, then the next defense unit. A civil unit acts only if neither of those
        /// two acted. Damage totals are kept from each side's point of view over all strikes. Which
        /// unit each enumerator yields, and when it ends, is decided by BattleFleet.
        /// </summary>
        public BattleReport.ResultType PerformBattle(
            BattleFleet attacker, BattleFleet defender, out ContributedDamage totalDamage, out BattleLoopStat battleLoopStat)
        {
            if (EnableLogs)
            {
                SharedLogs.Instance.Log($"Starting round battle. Attacker HP: {attacker.TotalHp}. Defender HP: {defender.TotalHp}");
            }

            var attackerUnits = attacker.FleetUnitsEnumerator();
            var defenderFleetUnits = defender.MilitaryFleetUnitsEnumerator();
            var civilFleetUnits = defender.CivilFleetUnitsEnumerator();
            var defenderDefenseUnits = defender.DefenseUnitsEnumerator();
            // passCount is raised before the check, so at most 9999 passes complete; the 10000th
            // throws instead of returning a partial result.
            var passCount = 0;

            long totalAttackerFleetDamage = 0, totalDefenderFleetDamage = 0, totalAttackerDefenceDamage = 0, totalDefenderDefenceDamage = 0;

            battleLoopStat = new BattleLoopStat();

            for (;;)
            {
                passCount++;
                if (passCount >= 10000)
                {
                    throw new Exception("Battle is too long");
                }

                // When the attacker side yields no more units, the loop ends before any defender
                // acts in that pass.
                if (!attackerUnits.MoveNext())
                {
                    break;
                }

                var attackerUnit = attackerUnits.Current;

                if (EnableLogs)
                {
                    SharedLogs.Instance.Log($"Attacker attacks with {attackerUnit.Params.Id}");
                }

                // The attacker's own result maps straight onto the totals: its Attacker fields are
                // the damage it dealt, and its Defender fields are the kickback it took.
                var contributedDamage = PerformAttack(defender, attackerUnit, true);
                battleLoopStat.AttackerAttacks++;

                if (EnableLogs)
                {
                    SharedLogs.Instance.Log(
                        $"Attacker unit {attackerUnit.Params.Id} made {contributedDamage.AttackerDefenseContributedDamage + contributedDamage.AttackerFleetContributedDamage} damage to defender");
                }

                totalAttackerDefenceDamage += contributedDamage.AttackerDefenseContributedDamage;
                totalAttackerFleetDamage += contributedDamage.AttackerFleetContributedDamage;
                totalDefenderDefenceDamage += contributedDamage.DefenderDefenseContributedDamage;
                totalDefenderFleetDamage += contributedDamage.DefenderFleetContributedDamage;

                BattleUnitStack defenderUnit = null;
                if (defenderFleetUnits.MoveNext())
                {
                    defenderUnit = defenderFleetUnits.Current;

                    if (EnableLogs)
                    {
                        SharedLogs.Instance.Log($"Defender attacks with {defenderUnit.Params.Id}");
                    }

                    // The military defender unit strikes the attacker fleet with kickback on, the
                    // default.
                    var defenderAttack = PerformAttack(attacker, defenderUnit);
                    battleLoopStat.DefenderAttacks++;

                    if (EnableLogs)
                    {
                        SharedLogs.Instance.Log(
                            $"Defender unit {defenderUnit.Params.Id} made {defenderAttack.AttackerDefenseContributedDamage + defenderAttack.AttackerFleetContributedDamage} damage to attacker");
                    }

                    // These sums run again after the defender's turn, from the defender's own
                    // result with the attacker and defender fields swapped.
                    totalAttackerDefenceDamage += defenderAttack.DefenderDefenseContributedDamage;
                    totalAttackerFleetDamage += defenderAttack.DefenderFleetContributedDamage;
                    totalDefenderDefenceDamage += defenderAttack.AttackerDefenseContributedDamage;
                    totalDefenderFleetDamage += defenderAttack.AttackerFleetContributedDamage;
                }

                if (defenderDefenseUnits.MoveNext())
                {
                    // True when no military defender acted in this pass. The defense unit then
                    // strikes with withKickback false, so the attacker unit it hits does not
                    // strike back.
                    var skipShooting = defenderUnit == null;
                    defenderUnit = defenderDefenseUnits.Current;

                    if (EnableLogs)
                    {
                        SharedLogs.Instance.Log($"Defender attacks with {defenderUnit.Params.Id}");
                    }

                    var defenseAttack = PerformAttack(attacker, defenderUnit, !skipShooting);
                    battleLoopStat.DefenceUnitsAttacks++;

                    if (EnableLogs)
                    {
                        SharedLogs.Instance.Log(
                            $"Defender unit {defenderUnit.Params.Id} made {defenseAttack.AttackerDefenseContributedDamage + defenseAttack.AttackerFleetContributedDamage} damage to attacker");
                    }

                    totalAttackerDefenceDamage += defenseAttack.DefenderDefenseContributedDamage;
                    totalAttackerFleetDamage += defenseAttack.DefenderFleetContributedDamage;
                    totalDefenderDefenceDamage += defenseAttack.AttackerDefenseContributedDamage;
                    totalDefenderFleetDamage += defenseAttack.AttackerFleetContributedDamage;
                }

                // If a military or defense unit acted, the pass ends here and civil units stay
                // idle.
                if (defenderUnit != null)
                {
                    continue;
                }

                // Civil units act only once the defender has no military or defense unit to move.
                // When civil units also run out, the loop ends.
                if (!civilFleetUnits.MoveNext())
                {
                    break;
                }

                defenderUnit = civilFleetUnits.Current;

                if (EnableLogs)
                {
                    SharedLogs.Instance.Log($"Defender attacks with {defenderUnit.Params.Id}");
                }

                // Civil strikes keep kickback on. Unlike the other defender strikes, they are not
                // counted in battleLoopStat.
                var defenceAttack = PerformAttack(attacker, defenderUnit);

                if (EnableLogs)
                {
                    SharedLogs.Instance.Log(
                        $"Defender unit {defenderUnit.Params.Id} made {defenceAttack.AttackerDefenseContributedDamage + defenceAttack.AttackerFleetContributedDamage} damage to attacker");
                }

                totalAttackerDefenceDamage += defenceAttack.DefenderDefenseContributedDamage;
                totalAttackerFleetDamage += defenceAttack.DefenderFleetContributedDamage;
                totalDefenderDefenceDamage += defenceAttack.AttackerDefenseContributedDamage;
                totalDefenderFleetDamage += defenceAttack.AttackerFleetContributedDamage;
            }

            // Only the attacker's remaining HP decides the result: any HP above zero is a Win,
            // whatever the defender has left.
            var result = attacker.TotalHp > 0
                ? BattleReport.ResultType.Win
                : BattleReport.ResultType.Defeat;

            // Round counts come from counters kept inside the BattleFleet objects, not from
            // passCount.
            battleLoopStat.AttackerRounds = attacker.FleetRounds;
            battleLoopStat.DefenderRounds = defender.FleetRounds;
            battleLoopStat.DefenceUnitsRounds = defender.DefenceRounds;

            if (EnableLogs) SharedLogs.Instance.Log("Battle finished. Result for an attacker is: " + result);

            totalDamage = new ContributedDamage(
                totalAttackerFleetDamage, totalDefenderFleetDamage,
                totalAttackerDefenceDamage, totalDefenderDefenceDamage);
            return result;
        }

        /// <summary>
        /// Wraps Attack and adds only the loss log, written when the striking stack's HP has
        /// reached zero, for example through kickback.
        /// </summary>
        private ContributedDamage PerformAttack(BattleFleet defendFleet, BattleUnitStack attackUnit, bool withKickback = true)
        {
            var contributedDamage = Attack(attackUnit, defendFleet, withKickback);

            if (attackUnit.HpCurrent <= 0 && EnableLogs)
            {
                SharedLogs.Instance.Log($"Lost {attackUnit.Params.Id}");
            }

            return contributedDamage;
        }

        /// <summary>
        /// Damage split by side and by the category of the unit that dealt it. Attacker and
        /// Defender are relative to one Attack call, so callers swap the fields for defender
        /// strikes. default(ContributedDamage) is all zeros.
        /// </summary>
        public struct ContributedDamage
        {
            public readonly long
                AttackerFleetContributedDamage, DefenderFleetContributedDamage, AttackerDefenseContributedDamage, DefenderDefenseContributedDamage;

            public ContributedDamage(long attackerFleetContributedDamage, long defenderFleetContributedDamage,
                long attackerDefenseContributedDamage, long defenderDefenseContributedDamage)
            {
                AttackerFleetContributedDamage = attackerFleetContributedDamage;
                DefenderFleetContributedDamage = defenderFleetContributedDamage;
                AttackerDefenseContributedDamage = attackerDefenseContributedDamage;
                DefenderDefenseContributedDamage = defenderDefenseContributedDamage;
            }
        }

        /// <summary>
        /// One strike by a unit stack against defendFleet, plus one strike back by the chosen
        /// target when withKickback is set. Damage goes in the Defense fields when the unit that
        /// dealt it has Defense category, and in the Fleet fields otherwise.
        /// </summary>
        private ContributedDamage Attack(BattleUnitStack attacker, BattleFleet defendFleet, bool withKickback)
        {
            Dictionary<string, long> rapidFiredUnits;
            long totalAttackerFleetDamage = 0,
                totalAttackerDefenceDamage = 0,
                totalDefenderFleetDamage = 0,
                totalDefenderDefenceDamage = 0;
            _rapidFiresTable.TryGetValue(attacker.Params.Id, out rapidFiredUnits);

            attacker.HpMiniRoundStart = attacker.HpCurrent;
            // First choice: the first unit in DefenseAll() that this attacker has rapid fire
            // against and that still has HP.
            var defenderUnit = rapidFiredUnits != null
                ? defendFleet.DefenseAll().Where(unit =>
                        rapidFiredUnits.ContainsKey(unit.Params.Id) && unit.HpCurrent > 0)
                    .FirstOrDefault()
                : null;

            if (defenderUnit != null)
            {
                if (EnableLogs)
                {
                    SharedLogs.Instance.Log($"{attacker.Params.Id} use rapidfire");
                }

                defenderUnit.HpMiniRoundStart = defenderUnit.HpCurrent;
                attacker.HpMiniRoundStart = attacker.HpCurrent;
                var damage = CalculateDamage(attacker, defenderUnit);
                if (attacker.Params.Category == UnitParams.CategoryType.Defense)
                {
                    totalAttackerDefenceDamage += damage;
                }
                else
                {
                    totalAttackerFleetDamage += damage;
                }

                if (EnableLogs)
                {
                    SharedLogs.Instance.Log(
                        $"{attacker.Params.Id} attack {defenderUnit.Params.Id} and done {damage} DMG, left {defenderUnit.CountCurrent}");
                }

                // Kickback runs after the attacker's hit. CalculateDamage returns 0 if the
                // attacking stack already has no HP, and the target uses its own rapid fire if it
                // has any against the attacker's id.
                if (withKickback)
                {
                    damage = CalculateDamage(defenderUnit, attacker);
                    if (defenderUnit.Params.Category == UnitParams.CategoryType.Defense)
                    {
                        totalDefenderDefenceDamage += damage;
                    }
                    else
                    {
                        totalDefenderFleetDamage += damage;
                    }

                    if (EnableLogs)
                    {
                        SharedLogs.Instance.Log(
                            $"{defenderUnit.Params.Id} payback {attacker.Params.Id} and done {damage} DMG, left {attacker.CountCurrent}");
                    }
                }
            }
            else
            {
                // Otherwise pick the first unit of Defense() whose own RapidFires list does not
                // name this attacker, and fall back to the first unit of all. This search has no
                // HP filter of its own; a target with no HP takes zero damage in CalculateDamage.
                defenderUnit = defendFleet.Defense()
                    .FirstOrDefault(d => d.Params.RapidFires == null || !d.Params.RapidFires.Any(r => r.Id == attacker.Params.Id))
                               ?? defendFleet.Defense()
                                   .FirstOrDefault();

                // No target: nothing changes and all four damage values are zero.
                if (defenderUnit == null)
                {
                    return default(ContributedDamage);
                }

                defenderUnit.HpMiniRoundStart = defenderUnit.HpCurrent;
                attacker.HpMiniRoundStart = attacker.HpCurrent;
                var damage = CalculateDamage(attacker, defenderUnit);
                if (attacker.Params.Category == UnitParams.CategoryType.Defense)
                {
                    totalAttackerDefenceDamage += damage;
                }
                else
                {
                    totalAttackerFleetDamage += damage;
                }

                if (EnableLogs)
                {
                    SharedLogs.Instance.Log(
                        $"{attacker.Params.Id} attack {defenderUnit.Params.Id} and done {damage} DMG, left {defenderUnit.CountCurrent}");
                }

                if (withKickback)
                {
                    damage = CalculateDamage(defenderUnit, attacker);
                    if (defenderUnit.Params.Category == UnitParams.CategoryType.Defense)
                    {
                        totalDefenderDefenceDamage += damage;
                    }
                    else
                    {
                        totalDefenderFleetDamage += damage;
                    }

                    if (EnableLogs)
                    {
                        SharedLogs.Instance.Log(
                            $"{defenderUnit.Params.Id} payback {attacker.Params.Id} and done {damage} DMG, left {attacker.CountCurrent}");
                    }
                }
            }

            return new ContributedDamage(
                totalAttackerFleetDamage,
                totalDefenderFleetDamage,
                totalAttackerDefenceDamage,
                totalDefenderDefenceDamage);
        }

        /// <summary>
        /// Applies one strike to defender.HpCurrent in place and returns the HP actually removed.
        /// </summary>
        long CalculateDamage(BattleUnitStack attacker, BattleUnitStack defender)
        {
            if (defender.HpCurrent <= 0)
            {
                return 0L;
            }

            // Base damage is the boosted damage per unit times the stack count at mini-round
            // start, for example 50 * 10 = 500.
            long damage = attacker.DamageBoosted * attacker.CountMiniRoundStart;

            _rapidFiresTable.TryGetValue(attacker.Params.Id, out var rapidFiredUnits);
            if (rapidFiredUnits != null)
            {
                rapidFiredUnits.TryGetValue(defender.Params.Id, out var rapidFire);
                if (rapidFire != 0)
                {
                    // rapidFire / 100 is integer division on long. A value of 250 gives 1 + 2 = 3,
                    // so 1500 in the example, while any value from 1 to 99 gives 1 + 0, the base
                    // damage.
                    damage = (1 + rapidFire / 100) * attacker.DamageBoosted * attacker.CountMiniRoundStart;
                }
            }

            var damageToDeal = damage;
            // Damage is capped at remaining HP: a 1500 hit on a stack with 1200 HP deals 1200 and
            // leaves 0, so overkill never reaches the totals.
            if (defender.HpCurrent - damage < 0) damageToDeal = defender.HpCurrent;
            defender.HpCurrent -= damageToDeal;
            return damageToDeal;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Each sub-fleet of type Fleet is keyed by the same combatant planet id, so the map has at
        /// most one entry; ToDictionary throws if there are two such sub-fleets.
        /// </summary>
        private static Dictionary<string, List<UnitInfo>> GetUnitInfos(Combatant combatant) =>
            combatant.Fleet.SubFleets.OfType<Fleet>().ToDictionary(f => combatant.PlanetId.ToString(),
                f => f.Units.Select(u => new UnitInfo()
                {
                    Id = u.Params.Id,
                    Count = u.Count
                }).ToList());

        /// <summary>
        /// Each count is multiplied by RessurectedPercentDefence and floored, so 7 dead at 0.7
        /// gives 4. This reads GameParams.Instance, not the GameParams passed to the constructor.
        /// </summary>
        private static List<UnitInfo> CalculateDefenseAutoRestoredCount(IEnumerable<UnitInfo> deadUnits) =>
            deadUnits.Where(unit => GameParams.Instance.GetUnitParams(unit.Id).Category == UnitParams.CategoryType.Defense)
                .Select(unit => new UnitInfo
                {
                    Id = unit.Id,
                    Count = (int) Math.Floor(unit.Count * GameParams.Instance.RessurectedPercentDefence)
                })
                .ToList();

        /// <summary>
        /// Debris comes only from dead units whose category is not Defense. Their metal and polymer
        /// costs times count are summed as decimal, multiplied by DebrisPercent and truncated to
        /// long. For example, 10 dead at 3000 metal each with DebrisPercent 0.3 gives 9000 metal.
        /// </summary>
        public static Resources CalculateDebris(IEnumerable<UnitInfo> deadUnits)
        {
            decimal metal = 0;
            decimal polymer = 0;
            var debrisPercent = GameParams.Instance.DebrisPercent;

            foreach (var unit in deadUnits)
            {
                var unitParams = GameParams.Instance.GetUnitParams(unit.Id);
                if (unitParams.Category == UnitParams.CategoryType.Defense)
                {
                    continue;
                }

                var resources = unitParams.Resources;
                var count = unit.Count;
                metal += (decimal) (resources.Metal * count);
                polymer += (decimal) (resources.Polymer * count);
            }

            return new Resources
            {
                Metal = (long) (metal * debrisPercent),
                Polymer = (long) (polymer * debrisPercent)
            };
        }

        /// <summary>
        /// Applies the DebrisRecycling bonus to each resource separately. A zero amount skips the
        /// applicator and stays zero.
        /// </summary>
        public static Resources CalculateRecycledDebris(Resources debris, Modules.UserLogic.Bonuses.IBonusApplicator bonusApplicator)
        {
            var metal = (decimal) debris.Metal;
            var polymer = (decimal) debris.Polymer;
            if (metal != 0m)
            {
                metal = bonusApplicator.ApplyBonusTo(metal, BoostTypes.DebrisRecycling);
            }

            if (polymer != 0m)
            {
                polymer = bonusApplicator.ApplyBonusTo(polymer, BoostTypes.DebrisRecycling);
            }

            return new Resources
            {
                Metal = (double) metal,
                Polymer = (double) polymer
            };
        }

        /// <summary>
        /// Sums the power of all remaining military, civil and defense stacks, using CountCurrent
        /// truncated to int, and compares it with the fleet's pre-battle TotalUnitsPower.
        /// </summary>
        private static double CalculateEfficiency(Combatant combatant, BattleFleet fleetLeft)
        {
            var units = fleetLeft.MilitaryUnits.Sum(u => Fleet.CalculateFleetPower(u.Params, (int) u.CountCurrent, u.BonusApplicator));
            var civilUnits = fleetLeft.CivilUnits.Sum(u => Fleet.CalculateFleetPower(u.Params, (int) u.CountCurrent, u.BonusApplicator));
            var defense = fleetLeft.DefenseUnits.Sum(u => Fleet.CalculateFleetPower(u.Params, (int) u.CountCurrent, u.BonusApplicator));
            var totalPower = units + civilUnits + defense;
            // Stores the power change on the combatant as a side effect; with 500 power left out
            // of 2000, it is -1500.
            combatant.UserPowerDif = totalPower - combatant.Fleet.TotalUnitsPower;

            // Returns the surviving share as a percentage, so 500 of 2000 gives 25. The division
            // is done in double, so a starting power of zero yields infinity or NaN rather than an
            // exception.
            return totalPower * 100d / combatant.Fleet.TotalUnitsPower;
        }

        #endregion
    }
}
