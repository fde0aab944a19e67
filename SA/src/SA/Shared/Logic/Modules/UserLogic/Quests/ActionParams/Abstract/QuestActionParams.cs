/*
 * Abstract base for quest action parameters. Its Union tags 0 to 4 let MessagePack restore the
 * matching concrete type, so the tag numbers must stay stable.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract
{
    [MessagePackObject]
    [Union(0, typeof(IdLvlActionParams))]
    [Union(1, typeof(IdQntActionParams))]
    [Union(2, typeof(QntActionParams))]
    [Union(3, typeof(TargetingIdQntActionParams))]
    [Union(4, typeof(TargetingQntActionParams))]
    public abstract class QuestActionParams
    { }
}
