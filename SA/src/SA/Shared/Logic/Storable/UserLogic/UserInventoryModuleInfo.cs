#region

using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Storable.Planet;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Inventory module serialized entity
    /// </summary>
    [MessagePackObject]
    public sealed class UserInventoryModuleInfo
    {
        /// <summary>
        /// All collections are null until set, including the item and buff lists.
        /// </summary>
        public UserInventoryModuleInfo()
        {
        }

        /// <summary>
        /// Player items
        /// </summary>
        [Key(0)]
        public List<ItemInfo> Items { get; set; }

        /// <summary>
        /// Player buffs
        /// </summary>
        [Key(1)]
        public List<BuffInfo> Buffs { get; set; }

        /// <summary>
        /// Dictionary with day key-used item count
        /// </summary>
        [Key(2)]
        public IDictionary<string, int> UsedItemsCount { get; set; }

        /// <summary>
        /// The last gained rewards in current MCC tier
        /// </summary>
        [Key(3)]
        public IList<int> GainedLeagueRewards { get; set; }

        /// <summary>
        /// The last gained rewards in current corporation MCC tier
        /// </summary>
        [Key(4)]
        public IList<int> GainedCorpLeagueRewards { get; set; }

        /// <summary>
        /// The last given reward index
        /// </summary>
        [Key(5)]
        public int LastRewardIndex { get; set; }

        /// <summary>
        /// Previously shown rewards (used to prevent duplicate rewards)
        /// </summary>
        [Key(6)]
        public IList<CustomRewardInfo> Rewards { get; set; }

        /// <summary>
        /// Set of ids of unique rewards
        /// </summary>
        [Key(7)]
        public string[] UniqueRewards { get; set; }
    }
}
