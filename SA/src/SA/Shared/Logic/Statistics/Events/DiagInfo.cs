/*
 * Diagnostic statistics event holding minimum, maximum and average frame rates in two sets, base
 * and map, plus average latency and a soft reconnect count. Its constructor is internal, and
 * Sanitize resets every figure to zero after the shared fields.
 */
using SA.Shared.Logic.Statistics.Events.Abstract;
using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    public sealed class DiagInfo : GameEvent
    {
        internal DiagInfo()
        { }

        public override string type => "diag_info";

        [JsonProperty("min_fps_base/ui32")]
        public uint MinFpsBase { get; set; }

        [JsonProperty("max_fps_base/ui32")]
        public uint MaxFpsBase { get; set; }

        [JsonProperty("average_fps_base/ui32")]
        public uint AverageFpsBase { get; set; }

        [JsonProperty("min_fps_map/ui32")]
        public uint MinFpsMap { get; set; }

        [JsonProperty("max_fps_map/ui32")]
        public uint MaxFpsMap { get; set; }

        [JsonProperty("average_fps_map/ui32")]
        public uint AverageFpsMap { get; set; }

        [JsonProperty("average_latency/ui32")]
        public uint AverageLatency { get; set; }

        /// <summary>
        /// A ushort, so the count tops out at 65,535.
        /// </summary>
        [JsonProperty("soft_reconnect_count/ui16")]
        public ushort SoftReconnectCount { get; set; }

        public override void Sanitize()
        {
            base.Sanitize();

            MinFpsBase = 0;
            MaxFpsBase = 0;
            AverageFpsBase = 0;
            MinFpsMap = 0;
            MaxFpsMap = 0;
            AverageFpsMap = 0;
            AverageLatency = 0;
            SoftReconnectCount = 0;
        }
    }
}
