/*
 * Action parameters that name a target id and a level. MessagePack reads and writes them under
 * union tag 0 of QuestActionParams.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams
{
    [MessagePackObject]
    public sealed class IdLvlActionParams : QuestActionParams, ILvlQuestActionParams, IIdActionParams
    {
        [Key(0)]
        public string TargetId { get; set; }
        
        [Key(1)]
        public int Level { get; set; }
    }
}
