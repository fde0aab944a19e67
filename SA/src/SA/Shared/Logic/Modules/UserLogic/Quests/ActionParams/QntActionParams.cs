/*
 * Action parameters that carry only a quantity. MessagePack writes them under union tag 2 of
 * QuestActionParams.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams
{
    [MessagePackObject]
    public sealed class QntActionParams : QuestActionParams, IQntQuestActionParams
    {
        [Key(0)]
        public int Quantity { get; set; }
    }
}
