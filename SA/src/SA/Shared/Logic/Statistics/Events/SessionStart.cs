/*
 * Holds the session_start statistics event: seconds since last activity, separate income and loss
 * totals for fleet power and each resource, and a Facebook id string. Gains and losses are kept as
 * two unsigned values instead of one signed delta, so 100 in and 100 out are both recorded rather
 * than netting to zero. Sanitize zeroes the numbers and nulls the id.
 */
using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Statistics.Events
{
    public sealed class SessionStart : GameEvent
    {
        internal SessionStart(){}

        public override sealed string type
        {
            get { return "session_start"; }
        }

        [JsonProperty("since_last_activity_sec/ui64")]
        public ulong SinceLastActivitySec { get; set; }

        [JsonProperty("fleet_power_income/ui64")]
        public ulong FleetPowerIncome { get; set; }

        [JsonProperty("fleet_power_loss/ui64")]
        public ulong FleetPowerLoss { get; set; }

        [JsonProperty("metal_income/ui64")]
        public ulong MetalIncome { get; set; }

        [JsonProperty("metal_loss/ui64")]
        public ulong MetalLoss { get; set; }

        [JsonProperty("poly_income/ui64")]
        public ulong PolyIncome { get; set; }

        [JsonProperty("poly_loss/ui64")]
        public ulong PolyLoss { get; set; }

        [JsonProperty("am_income/ui64")]
        public ulong AMIncome { get; set; }

        [JsonProperty("am_loss/ui64")]
        public ulong AMLoss { get; set; }

        /// <summary>
        /// The only reference-typed value here; Sanitize returns it to null.
        /// </summary>
        [JsonProperty("facebook_id/s")]
        public string FacebookId { get; set; }

        public override void Sanitize()
        {
            base.Sanitize();
            
            SinceLastActivitySec = 0;
            FleetPowerIncome = 0;
            FleetPowerLoss = 0;
            MetalIncome = 0;
            MetalLoss = 0;
            PolyIncome = 0;
            PolyLoss = 0;
            AMIncome = 0;
            AMLoss = 0;
            FacebookId = null;
        }
    }
}
