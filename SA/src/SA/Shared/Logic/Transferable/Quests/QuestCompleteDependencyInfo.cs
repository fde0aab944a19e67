/*
 * Quest dependency naming an integer target id at key 0; its constructor sets Type to
 * QuestComplete, which is not serialized.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies;
using SA.Shared.Logic.Transferable.Quests.Abstract;

#pragma warning disable

namespace SA.Shared.Logic.Transferable.Quests
{
    [MessagePackObject()]
    public sealed class QuestCompleteDependencyInfo : QuestDependencyInfo
    {
        public QuestCompleteDependencyInfo() : base(DependencyType.QuestComplete)
        {
        }

        [Key(0)]
        public int TargetId { get; set; }
    }
}
