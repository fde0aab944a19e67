/*
 * Quest dependency naming an integer target id at key 0; its constructor sets Type to
 * QuestRewarded, which is not serialized.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies;
using SA.Shared.Logic.Transferable.Quests.Abstract;

#pragma warning disable

namespace SA.Shared.Logic.Transferable.Quests
{
    [MessagePackObject()]
    public sealed class QuestRewardedDependencyInfo : QuestDependencyInfo
    {
        public QuestRewardedDependencyInfo() : base(DependencyType.QuestRewarded)
        {
        }

        [Key(0)]
        public int TargetId { get; set; }
    }
}
