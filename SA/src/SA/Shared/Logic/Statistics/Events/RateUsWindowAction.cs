using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Событие действия в окне оценки игры
    /// </summary>
    public sealed class RateUsWindowAction : Abstract.GameEvent
    {
        /// <inheritdoc />
        public override string type => "rateus_window_action";

        /// <summary>
        /// Количество звезд в первой оценке
        /// </summary>
        [JsonProperty("rate_us_stars_1/ui8")]
        public uint RateUsStars1 { get; set; }

        /// <summary>
        /// Количество звезд во второй оценке
        /// </summary>
        [JsonProperty("rate_us_stars_2/ui8")]
        public uint RateUsStars2 { get; set; }

        /// <summary>
        /// Согласие на оценку в сторе
        /// </summary>
        [JsonProperty("rate_us_store_compliance/ui8")]
        public uint RateUsStoreCompliance { get; set; }

        /// <summary>
        /// Unlike its neighbours, this flag is a byte, while the other ui8 fields are uint and can
        /// hold values larger than the ui8 label allows.
        /// </summary>
        [JsonProperty("rate_us_compliance/ui8")]
        public byte RateUsCompliance { get; set; }

        /// <summary>
        /// All four values return to zero, so a reused window event does not carry over earlier
        /// star ratings.
        /// </summary>
        public override void Sanitize()
        {
            base.Sanitize();
            
            RateUsCompliance = 0;
            RateUsStars1 = 0;
            RateUsStars2 = 0;
            RateUsStoreCompliance = 0;
        }
    }
}
