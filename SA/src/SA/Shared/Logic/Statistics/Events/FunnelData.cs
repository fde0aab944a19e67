using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Funnel step record; the instance is reused after Sanitize.
    /// </summary>
    public sealed class FunnelData : Abstract.GameEvent
    {
        internal FunnelData() { }

        public override string type
        {
            get { return "funnel_data"; }
        }

        /// <summary>
        /// the count number of this event  0...n
        /// </summary>
        [JsonProperty("try_number/ui16")]
        public ushort TryNumber { get; set; }

        /// <summary>
        /// The delay in seconds between the second after the last funnel event @applicationDataWillQuit
        /// </summary>
        [JsonProperty("delay_sec/ui32")]
        public uint DelayMs { get; set; }

        /// <summary>
        /// Built from a FunnelDataType through FunnelDataTypeUtility.GetString.
        /// </summary>
        public PdEnums.FunnelDataReason Reason { get; set; }

        public TdEnums.ExitAppReason ExitAppReason { get; set; }

        /// <summary>
        ///     the value of the app download time
        /// </summary>
        [JsonProperty("value/i32")]
        public int Value { get; set; }

        /// <summary>
        /// ExitAppReason is not reset here, so a reused record keeps its previous exit reason
        /// unless it is assigned again.
        /// </summary>
        public override void Sanitize()
        {
            base.Sanitize();
            TryNumber = 0;
            DelayMs = 0;
            Value = 0;
            Reason = null;
        }
    }
}
