using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived
{
    /// <summary>
    /// A custom chest given as a quest reward; ToItem builds the chest item from Info.
    /// </summary>
    public sealed class CustomItemUserQuestReward : UserQuestRewardInfo
    {
        public override UserQuestRewardType RewardType => UserQuestRewardType.CustomChest;

        public CustomChestItemInfo Info { get; set; }

        public CustomItem ToItem()
        {
            return new CustomChestItem(Info);
        }
    }
}
