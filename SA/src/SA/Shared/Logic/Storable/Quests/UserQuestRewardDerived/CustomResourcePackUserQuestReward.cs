/*
 * A quest reward granting a pack of one resource, where this class stores only the resource Type,
 * under key 1.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived
{
    /// <summary>
    /// A pack of Quantity of one resource.
    /// </summary>
    [MessagePackObject]
    public sealed class CustomResourcePackUserQuestReward : UserQuestRewardInfo
    {
        /// <summary>
        /// RewardType is fixed per class and never serialized, so the concrete class alone carries
        /// the reward kind.
        /// </summary>
        [IgnoreMember]
        public override UserQuestRewardType RewardType => UserQuestRewardType.CustomResourcePack;

        [Key(1)]
        public Resources.Type Type { get; set; }
    }
}
