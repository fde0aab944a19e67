/*
 * Common payload for game statistics events, adding user, device, progress and resource figures to
 * the StatisticsEvent base. Properties marked with JsonProperty are written under the given key.
 * The suffix after the slash in each key names a type, such as i32 for the int UserId or ui64 for
 * the ulong resources. Sanitize wipes these user figures after the base class clears its own.
 */
using System;
using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.PdEnums;

namespace SA.Shared.Logic.Statistics.Events.Abstract
{
    public abstract class GameEvent : StatisticsEvent
    {
        [JsonProperty("uid/i32")]
        public int UserId { get; set; }

        public PreviousRealm PreviousRealm { get; set; }

        [JsonProperty("session_id/s")]
        public string SessionId { get; set; }

        [JsonProperty("device/s")]
        public string Device { get; set; }

        [JsonProperty("country/s")]
        public string Country { get; set; }

        public Partner Partner { get; set; }

        public LoginPartner LoginPartner { get; set; }

        [JsonProperty("appsflyer_id/s")]
        public string AppsFlyerId { get; set; }

        [JsonProperty("visits/ui32")]
        public uint LoginCount { get; set; }

        [JsonProperty("regdate/date")]
        public DateTime Regdate { get; set; }

	    [JsonProperty("regage/ui16")]
			     public ushort Regage { get; set; }

        [JsonProperty("level/ui16")]
        public ushort Level { get; set; }

        [JsonProperty("solvency/ui8")]
        public byte Solvency { get; set; }

        [JsonProperty("power/ui64")]
        public ulong Power { get; set; }

        [JsonProperty("fleet_power/ui64")]
        public ulong FleetPower { get; set; }

        [JsonProperty("colony_count/ui16")]
        public ushort ColonyCount { get; set; }

        [JsonProperty("credits/ui32")]
        public uint Credits { get; set; }

        [JsonProperty("metal/ui64")]
        public ulong Metal { get; set; }

        [JsonProperty("poly/ui64")]
        public ulong Poly { get; set; }

        [JsonProperty("am/ui64")]
        public ulong AM { get; set; }

        /// <summary>
        /// DefensePower alone is signed (i64), so unlike Power and FleetPower it can hold a
        /// negative figure.
        /// </summary>
        [JsonProperty("defense_power/i64")]
        public long DefensePower { get; set; }

        [JsonProperty("expected_loyal/pd8")]
        public bool ExpectedLoyal { get; set; }

        public override void Sanitize()
        {
            // Base fields are cleared first; then each user field goes back to zero, null, false
            // or the default DateTime, which equals DateTime.MinValue. LoginPartner, AppsFlyerId
            // and DefensePower are not touched here and keep their values.
            base.Sanitize();
            UserId                  = 0;
            PreviousRealm           = null;
            Device                  = null;
            Country                 = null;
            Partner                 = null;
            LoginCount              = 0;
            Regdate                 = new DateTime();
            Level                   = 0;
            Solvency                = 0;
            Power                   = 0;
            FleetPower              = 0;
            ColonyCount             = 0;
            Credits                 = 0;
            Metal                   = 0;
            Poly                    = 0;
            AM                      = 0;
            Regage                  = 0;
	        SessionId = null;
	        ExpectedLoyal = default(bool);
		}
    }
}
