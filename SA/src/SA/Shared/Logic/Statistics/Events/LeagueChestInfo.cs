using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Public constructor, unlike the internal ones on the other events, so code outside the
    /// assembly can create it.
    /// </summary>
    public class LeagueChestInfo : Abstract.GameEvent
    {
        public LeagueChestInfo() { }

        public override string type
        {
            get { return "leaguechest_info"; }
        }

        /// <summary>
        /// the current corporationLeague, the type of corporationLeague The user got
        /// </summary>
        public CurrentCorporationLeague CorpLeague { get; set; }

        /// <summary>
        /// the current corporationLeague reward/LeagueInfo, it's the type of league The user got
        /// </summary>
        public CurrentLeague League { get; set; }

        public ChestId ChestId { get; set; }

        /// <summary>
        /// the days since the user is connected , where the chest is equal to the date of the claim
        /// </summary>
        [JsonProperty("chest_open_days/ui32")]
        public uint ChestOpenDays { get; set; }

        /// <summary>
        /// Five fixed reward slots pair each id with a count; unused slots stay null with a count
        /// of 0.
        /// </summary>
        public RewardId1 RewardId1 { get; set; }

        [JsonProperty("reward_count_1/ui32")]
        public uint RewardCount1 { get; set; }

        public RewardId2 RewardId2 { get; set; }

        [JsonProperty("reward_count_2/ui32")]
        public uint RewardCount2 { get; set; }

        public RewardId3 RewardId3 { get; set; }

        [JsonProperty("reward_count_3/ui32")]
        public uint RewardCount3 { get; set; }

        public RewardId4 RewardId4 { get; set; }

        [JsonProperty("reward_count_4/ui32")]
        public uint RewardCount4 { get; set; }

        public RewardId5 RewardId5 { get; set; }

        [JsonProperty("reward_count_5/ui32")]
        public uint RewardCount5 { get; set; }

        /// <summary>
        /// Clears all five id and count pairs so a chest with fewer rewards does not show earlier
        /// ones.
        /// </summary>
        public override void Sanitize()
        {
            base.Sanitize();
            League = null;
            CorpLeague = null;

            RewardId1 = null;
            RewardId2 = null;
            RewardId3 = null;
            RewardId4 = null;
            RewardId5 = null;

            ChestOpenDays = 0;
            ChestId = null;

            RewardCount1 = 0;
            RewardCount2 = 0;
            RewardCount3 = 0;
            RewardCount4 = 0;
            RewardCount5 = 0;
        }
    }
}
