/*
 * Holds per-side round and attack counters for a battle loop; the two Overall properties sum the
 * attacker, defender and defense-unit figures each time they are read.
 */
namespace SA.Shared.Logic.Modules.Battle
{
    public class BattleLoopStat
    {
        public int AttackerRounds;
        public int AttackerAttacks;
        public int DefenderRounds;
        public int DefenderAttacks;
        public int DefenceUnitsRounds;
        public int DefenceUnitsAttacks;

        public int RoundsOverall => AttackerRounds + DefenderRounds + DefenceUnitsRounds;

        public int AttacksOverall => AttackerAttacks + DefenderAttacks + DefenceUnitsAttacks;
    }
}
