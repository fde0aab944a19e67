/*
 * A premium-currency quest reward that adds no stored fields, only the fixed Premium reward type,
 * which serialization ignores.
 */
using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.Quests;

namespace SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived
{
    /// <summary>
    /// Quantity of premium currency.
    /// </summary>
    [MessagePackObject]
    public sealed class PremiumUserQuestReward : UserQuestRewardInfo
    {
        [IgnoreMember]
        public override UserQuestRewardType RewardType => UserQuestRewardType.Premium;
    }
}
