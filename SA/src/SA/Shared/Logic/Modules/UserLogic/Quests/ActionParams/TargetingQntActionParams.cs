/*
 * Action parameters that combine a QuestTargeting with a quantity but no id. MessagePack writes
 * them under union tag 4 of QuestActionParams.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract;
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams
{
    [MessagePackObject]
    public sealed class TargetingQntActionParams :  QuestActionParams, IQntQuestActionParams, ITargetingQuestActionParams
    {
        [Key(0)]
        public QuestTargeting Targeting { get; set; }

        [Key(1)]
        public int Quantity { get; set; }
    }
}
