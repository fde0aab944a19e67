/*
 * Carries one rewardcenter_action statistics event: the event and action kinds, a milestone, a
 * place, a days value and five reward slots. Each slot pairs an id type of its own, RewardId1 to
 * RewardId5, with an unsigned count. Sanitize returns every property to None, null or zero after
 * the base reset.
 */
using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;
namespace SA.Shared.Logic.Statistics.Events
{
    public class RewardCenterAction : GameEvent
    {
        public RewardCenterAction()
        {

        }

        public override string type { get { return "rewardcenter_action"; } }
        public EventType EventType { get; set; }
        public RewardCenterActionType ActionType { get; set; }
        [JsonProperty("milestone_id/ui16")]
        public ushort MilestoneId { get; set; }
        [JsonProperty("place/ui16")]
        public ushort Place { get; set; }
        [JsonProperty("reward_obtain_days/ui32")]
        public uint RewardObtainDays { get; set; }
        /// <summary>
        /// Each slot uses a distinct id type, so an id meant for one slot cannot be assigned to
        /// another. A slot whose id is null still keeps any count that was set.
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
        /// Kinds go back to None and ids to null, so a reused instance reports no reward slot until
        /// it is filled again.
        /// </summary>
        public override void Sanitize()
        {
            base.Sanitize();
            RewardId1 = null;
            RewardId2 = null;
            RewardId3 = null;
            RewardId4 = null;
            RewardId5 = null;
            RewardObtainDays = 0;
            Place = 0;
            MilestoneId = 0;
            ActionType = RewardCenterActionType.None;
            EventType = EventType.None;
            RewardCount1 = 0;
            RewardCount2 = 0;
            RewardCount3 = 0;
            RewardCount4 = 0;
            RewardCount5 = 0;
        }
    }
}
