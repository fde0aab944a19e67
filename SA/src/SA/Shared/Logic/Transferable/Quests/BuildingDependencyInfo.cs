/*
 * Quest dependency on a building named by string id at key 0, with an integer level at key 1; the
 * constructor fixes Type to Building.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies;
using SA.Shared.Logic.Transferable.Quests.Abstract;

#pragma warning disable

namespace SA.Shared.Logic.Transferable.Quests
{
    [MessagePackObject()]
    public sealed class BuildingDependencyInfo : QuestDependencyInfo
    {
        public BuildingDependencyInfo() : base(DependencyType.Building)
        {
        }

        [Key(0)]
        public string TargetId { get; set; }

        [Key(1)]
        public int Level { get; set; }
    }
}
