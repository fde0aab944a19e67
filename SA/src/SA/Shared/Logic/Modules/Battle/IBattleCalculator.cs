/*
 * Resolves one attacker against one defender into a BattleResult.
 */
using SA.Shared.Logic.Storable.Reports.Flight.Battle;

namespace SA.Shared.Logic.Modules.Battle { 
    public interface IBattleCalculator { 
        BattleResult Battle(Combatant attacker, DefendingCombatant defender);
    }
}
