/*
 * Quest dependency naming an integer target id at key 0; its constructor sets Type to
 * DependencyType.None, which is not serialized.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies;
using SA.Shared.Logic.Transferable.Quests.Abstract;

#pragma warning disable

namespace SA.Shared.Logic.Transferable.Quests
{
    [MessagePackObject()]
    public sealed class SequenceCompleteDependencyInfo : QuestDependencyInfo
    {
        public SequenceCompleteDependencyInfo() : base(DependencyType.None)
        {
        }

        [Key(0)]
        public int TargetId { get; set; }
    }
}
