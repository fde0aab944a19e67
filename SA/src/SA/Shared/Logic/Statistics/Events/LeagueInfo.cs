/*
 * Records a league statistics event with a day count, a change status and the league itself.
 * Sanitize clears these to zero, None and null.
 */
using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.PdEnums;

namespace SA.Shared.Logic.Statistics.Events
{
    public class LeagueInfo : Abstract.GameEvent
    {
        public LeagueInfo() { }

        public override string type
        {
            get { return "league_info"; }
        }

        [JsonProperty("league_obtain_days/ui32")]
        public uint LeagueObtainDays { get; set; }

        /// <summary>
        /// This property and League carry no JsonProperty attribute, unlike LeagueObtainDays.
        /// </summary>
        public LeagueChangeStatus LeagueChangeStatus { get; set; }

        public PdEnums.League League { get; set; }

        public override void Sanitize()
        {
            base.Sanitize();
            LeagueObtainDays = 0;
            LeagueChangeStatus = LeagueChangeStatus.None;
            League = null;
        }
    }
}
