using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived;

namespace SA.Shared.Logic.Storable.Quests
{
    /// <summary>
    /// One reward of a quest. The union keys are those of the generated UserQuestRewardInfoFormatter.
    /// </summary>
    [Union(0, typeof(ItemUserQuestReward))]
    [Union(1, typeof(PremiumUserQuestReward))]
    [Union(2, typeof(CustomResourcePackUserQuestReward))]
    [Union(3, typeof(CustomShipPackUserQuestReward))]
    [MessagePackObject]
    public abstract class UserQuestRewardInfo
    {
        [IgnoreMember]
        public abstract UserQuestRewardType RewardType { get; }

        [Key(0)]
        public int Quantity { get; set; }

        /// <summary>
        /// Id of the item or unit params the reward gives; empty for rewards of neither.
        /// </summary>
        public virtual string GetItemId()
        {
            return string.Empty;
        }
    }
}
