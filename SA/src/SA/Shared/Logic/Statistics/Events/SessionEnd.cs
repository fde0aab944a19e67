/*
 * Holds the session_end statistics event: session length, fleet counts, power and time, buildings
 * in construction with their time, and the session's fleet power and resource deltas. All values
 * have public setters. The four deltas are signed long, so they can go negative; every other value
 * is an unsigned type. Sanitize calls the base reset and then sets every property back to zero.
 */
using Newtonsoft.Json;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Statistics.Events.TdEnums;

namespace SA.Shared.Logic.Statistics.Events
{
    public sealed class SessionEnd : GameEvent
    {
        internal SessionEnd(){}

        public override sealed string type
        {
            get { return "session_end"; }
        }

        [JsonProperty("session_duration_sec/ui64")]
        public ulong SessionDurationSec { get; set; }

        [JsonProperty("fleets_in_flight/ui16")]
        public ushort FleetsInFlight { get; set; }

        [JsonProperty("fleet_power_flight/ui64")]
        public ulong FleetPowerFlight { get; set; }

        [JsonProperty("fleet_power_construction/ui64")]
        public ulong FleetPowerConstruction { get; set; }

        [JsonProperty("fleet_time_construction_sec/ui64")]
        public ulong FleetTimeContructionSec { get; set; }

        [JsonProperty("fleet_power_twc/ui64")]
        public ulong FleetPowerTwc { get; set; }

        [JsonProperty("fleet_power_bunker/ui64")]
        public ulong FleetPowerBunker { get; set; }

        [JsonProperty("buildings_in_construction/ui16")]
        public ushort BuildingsInContruction { get; set; }

        [JsonProperty("building_time_construction_sec/ui64")]
        public ulong BuildingTimeContructionSec { get; set; }

        /// <summary>
        /// Signed 64-bit, so a drop of 1200 is stored as -1200, which the ulong fields above could
        /// not hold.
        /// </summary>
        [JsonProperty("fleet_power_delta/i64")]
        public long FleetPowerDelta { get; set; }

        [JsonProperty("metal_delta/i64")]
        public long MetalDelta { get; set; }

        [JsonProperty("poly_delta/i64")]
        public long PolyDelta { get; set; }

        [JsonProperty("am_delta/i64")]
        public long AMDelta { get; set; }

        public override void Sanitize()
        {
            // The base reset runs first, then each of the thirteen properties is zeroed; a
            // property added later must be reset here too, or an earlier value would survive.
            base.Sanitize();
            
            SessionDurationSec = 0;
            FleetsInFlight = 0;
            FleetPowerFlight = 0;
            FleetPowerConstruction = 0;
            FleetTimeContructionSec = 0;
            FleetPowerTwc = 0;
            FleetPowerBunker = 0;
            BuildingsInContruction = 0;
            BuildingTimeContructionSec = 0;
            FleetPowerDelta = 0;
            MetalDelta = 0;
            PolyDelta = 0;
            AMDelta = 0;
        }
    }
}
