/*
 * Holds the end-of-event statistics record: a unique id, event and challenge kinds, milestone,
 * league id, placement and points acquired. The Json.NET key suffixes match each property's width,
 * so ui16 goes with ushort and ui64 with ulong. Sanitize runs the base reset first and then
 * returns every field here to zero, null or None.
 */
using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    public class EventsEnd : Abstract.GameEvent
    {
        public override string type
        {
            get { return "events_end"; }
        }

        /// <summary>
        /// id uniquement défini pour un ChallengeVsOtherCommand
        /// </summary>
        [JsonProperty("unique_id/s")]
        public string UniqueId { get; set; }

        /// <summary>
        /// These two enum properties carry no JsonProperty attribute, unlike the other data fields.
        /// </summary>
        public PdEnums.EventType EventType { get; set; }
        public PdEnums.ChallengeType ChallengeType { get; set; }

        [JsonProperty("milestone_id/ui16")]
        public ushort MilestoneId { get; set; }

        /// <summary>
        /// la place dans la league, et ce de 1 à 400
        /// </summary>
        [JsonProperty("place/ui16")]
        public ushort Place { get; set; }

        [JsonProperty("points_acquired/ui64")]
        public ulong PointsAcquired { get; set; }

        [JsonProperty("league_id/ui16")]
        public ushort LeagueId { get; set; }

        public override void Sanitize()
        {
            base.Sanitize();
            UniqueId = null;
            MilestoneId = 0;
            Place = 0;
            PointsAcquired = 0L;
            LeagueId = 0;
            EventType = PdEnums.EventType.None;
            ChallengeType = PdEnums.ChallengeType.None;
        }
    }
}
