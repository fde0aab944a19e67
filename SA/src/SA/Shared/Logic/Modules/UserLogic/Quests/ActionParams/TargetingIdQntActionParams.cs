/*
 * Action parameters that combine a target id, a QuestTargeting and a quantity. The class
 * implements the id, targeting and quantity interfaces, and MessagePack writes it under union tag
 * 3.
 */
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract;
using MessagePack;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams
{
    [MessagePackObject]
    public sealed class TargetingIdQntActionParams :  QuestActionParams, IQntQuestActionParams, ITargetingQuestActionParams, IIdActionParams
    {
        [Key(0)]
        public string TargetId { get; set; }

        [Key(1)]
        public QuestTargeting Targeting { get; set; }

        [Key(2)]
        public int Quantity { get; set; }
    }
}
