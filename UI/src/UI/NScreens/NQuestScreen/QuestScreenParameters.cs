/*
 * Carries the quest and its display state into NQuestScreen. VisualType can be changed because the
 * screen switches it to CompletedItem once progress reaches 1.
 */
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NQuestListScreen.Items;

namespace UI.NScreens.NQuestScreen {
    public class QuestScreenParameters : BaseScreenParameters {
        public readonly UserQuest UserQuest;
        public NQuestListSwitchItem.ItemType VisualType;

        public QuestScreenParameters(UserQuest quest, NQuestListSwitchItem.ItemType visualType) {
            UserQuest = quest;
            VisualType = visualType;
        }
    }
}
