/*
 * List-row data. The parameterless constructor leaves Quest null until something sets it.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests;

namespace UI.NWidgets.V2.WidgetQuestListItemData {
    public class NQuestListItemData : IQuestListItemData {
        public NQuestListItemData() {
        }

        public NQuestListItemData(UserQuest quest) {
            Quest = quest;
        }
    }
}
