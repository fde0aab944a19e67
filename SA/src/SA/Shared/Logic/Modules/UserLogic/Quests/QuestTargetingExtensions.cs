/*
 * Decides whether a quest's targeting setting accepts a battle opponent by comparing it with the
 * opponent's type.
 */
using SA.Shared.Logic.Storable.Reports.Flight.Battle;

namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    /// <summary>
    /// Whether a quest's targeting accepts an opponent: All takes players and NPCs, None takes
    /// nobody.
    /// </summary>
    public static class QuestTargetingExtensions
    {
        public static bool Matches(this QuestTargeting targeting, BattleReport.OpponentType opponentType)
        {
            switch (targeting)
            {
                case QuestTargeting.All:
                    // All names both kinds itself, so any other opponent type is still rejected
                    // here.
                    return opponentType == BattleReport.OpponentType.Player || opponentType == BattleReport.OpponentType.Npc;
                case QuestTargeting.Npc:
                    return opponentType == BattleReport.OpponentType.Npc;
                case QuestTargeting.Player:
                    return opponentType == BattleReport.OpponentType.Player;
                default:
                    // A targeting value added to QuestTargeting later also lands here and matches
                    // nothing until it gets its own case.
                    return false;
            }
        }
    }
}
