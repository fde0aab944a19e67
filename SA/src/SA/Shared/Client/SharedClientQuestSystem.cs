/*
 * Extends QuestSystem with no added behaviour, only a delegate type taking building ID, level and
 * user.
 */
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Quests;

namespace SA.Shared.Client
{
    public class SharedClientQuestSystem : QuestSystem
    {
        public delegate void BuildingBuiltOrUpgradedDelegate(string buildingID, int buildingLevel, User user);
    }
}
