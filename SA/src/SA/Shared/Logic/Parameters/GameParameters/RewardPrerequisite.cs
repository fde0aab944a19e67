/*
 * Describes a reward with its items, its id and the prerequisites that must hold for it. Each
 * prerequisite reports its kind through the abstract Type property, so code can check Type before
 * casting; the Building kind carries a building Id and a Level.
 */
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Parameters.GameParameters
{
    public class TriggerableRewardParam
    {
        public string                       Description;
        public ItemInfo[]                   Items;
        public string                       RewardId;
        public RewardPrerequisite[]         Prerequisites;
    }

    public abstract class RewardPrerequisite
    {
        public abstract RewardPrerequisiteType Type         { get; }
    }

    public class BuildingRewardPrerequisite : RewardPrerequisite
    {
        public BuildingRewardPrerequisite()
        {
        }

        public override RewardPrerequisiteType Type         { get { return RewardPrerequisiteType.Building; } }

        public string Id;
        public int Level;
    }
}
