using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Действия на странице оффера со второй ценой
    /// </summary>
    public sealed class OfferUiAction : Abstract.GameEvent
    {
        /// <summary>
        /// Оффер
        /// </summary>
        public PdEnums.OfferId OfferId { get; set; }

        /// <summary>
        /// Прибыль оффера в пойнтах
        /// </summary>
        [JsonProperty("offer_profit/i64")]
        public long OfferProfit { get; set; }

        /// <summary>
        /// Время жизни оффера в секундах
        /// </summary>
        [JsonProperty("offer_time_sec/ui32")]
        public uint OfferTimeSec { get; set; }

        /// <summary>
        /// Оставшееся время жизни оффера в секундах
        /// </summary>
        [JsonProperty("offer_time_left_sec/ui32")]
        public uint OfferTimeLeftSec { get; set; }

        /// <summary>
        /// Счетчик одновременных офферов
        /// </summary>
        [JsonProperty("offer_concurrent/ui8")]
        public byte OfferConcurrent { get; set; }

        /// <summary>
        /// Количество тапов на кнопку для получения валюты
        /// </summary>
        [JsonProperty("credits_raw/ui16")]
        public ushort CreditsRaw;

        /// <summary>
        /// Количество тапов на кнопку получения бонуса
        /// </summary>
        [JsonProperty("credits_bonus/ui16")]
        public ushort CreditsBonus;

        /// <summary>
        /// Количество тапов на обе кнопки
        /// </summary>
        [JsonProperty("credits_overall/ui16")]
        public ushort CreditsOverall;

        /// <summary>
        /// Количество тапов по кнопке информации
        /// </summary>
        [JsonProperty("info_tap/ui8")]
        public byte InfoTap { get; set; }

        /// <summary>
        /// Количество тапов по кнопке получения валюты
        /// </summary>
        [JsonProperty("buy_tap/ui8")]
        public byte BuyTap { get; set; }

        /// <summary>
        /// Количество тапов по оффер виджету
        /// </summary>
        [JsonProperty("widget_tap/ui8")]
        public byte WidgetTap { get; set; }

        /// <inheritdoc />
        public override string type => "offer_ui_action";

        /// <inheritdoc />
        public override void Sanitize()
        {
            // The base reset runs first so that every field this event adds is cleared after the
            // shared ones, leaving an instance ready for reuse.
            base.Sanitize();

            // Every field written to the event is reset here, including the three public credit
            // fields, so that counts from an earlier use of a reused instance are not sent again.
            OfferId = null;
            OfferProfit = 0;
            OfferTimeSec = 0;
            OfferTimeLeftSec = 0;
            OfferConcurrent = 0;
            InfoTap = 0;
            BuyTap = 0;
            WidgetTap = 0;
            // The credit counters are plain fields rather than properties, so they must stay in
            // this list by hand when fields are added or renamed.
            CreditsRaw = 0;
            CreditsBonus = 0;
            CreditsOverall = 0;
        }
    }
}
