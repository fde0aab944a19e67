/*
 * Poolable holder of the quest shown by a list row. Deactivate does nothing, so a pooled instance
 * keeps its quest.
 */
using QUATELOR.Common.Pools;
using SA.Shared.Logic.Modules.UserLogic.Quests;

namespace UI.NWidgets.V2.WidgetQuestListItemData {
    public class IQuestListItemData : IDataPoolable {
        public UserQuest Quest { get; set; }
        public void Deactivate() {
        }
    }
}
