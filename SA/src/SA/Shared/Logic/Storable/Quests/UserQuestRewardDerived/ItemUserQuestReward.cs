/*
 * A quest reward granting items identified by TargetId, stored under key 1, while RewardType is
 * computed and not serialized.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests;

namespace SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived
{
    /// <summary>
    /// Quantity items of the item params TargetId.
    /// </summary>
    [MessagePackObject]
    public sealed class ItemUserQuestReward : UserQuestRewardInfo
    {
        [IgnoreMember]
        public override UserQuestRewardType RewardType => UserQuestRewardType.Item;

        [Key(1)]
        public string TargetId { get; set; }

        /// <summary>
        /// GetItemId returns TargetId, so code can read the item id without knowing the reward's
        /// concrete class.
        /// </summary>
        public override string GetItemId()
        {
            return TargetId;
        }
    }
}
