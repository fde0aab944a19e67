using JetBrains.Annotations;
using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Оплата за реальные деньги
    /// </summary>
    public sealed class RealBuy : Abstract.GameEvent
    {
        /// <summary>
        /// The constructor is internal, so purchase events come from this assembly and are reused
        /// through Sanitize.
        /// </summary>
        internal RealBuy()
        {
        }

        /// <inheritdoc />
        public override string type => "payments:settled";

        /// <summary>
        /// Доход от транзакции
        /// </summary>
        [JsonProperty("revenue/m")]
        public decimal Revenue { get; set; }

        /// <summary>
        /// Прибыль от транзакции
        /// </summary>
        [JsonProperty("profit/m")]
        public decimal Profit { get; set; }

        /// <summary>
        /// Провайдер
        /// </summary>
        public TdEnums.Provider Provider { get; set; }

        /// <summary>
        /// Номер оплаты
        /// </summary>
        [JsonProperty("paynum/ui32")]
        public uint Paynum { get; set; }

        /// <summary>
        /// Предмет
        /// </summary>
        public PdEnums.ItemNameType Item { get; set; }

        /// <summary>
        /// Стоимость
        /// </summary>
        [JsonProperty("amount/m")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Налог
        /// </summary>
        [JsonProperty("tax/m")]
        public decimal Tax { get; set; }
        
        /// <summary>
        /// Налог страны
        /// </summary>
        [JsonProperty("tax_country/m")]
        public decimal TaxCountry { get; set; }
        
        /// <summary>
        /// Валюта
        /// </summary>
        public TdEnums.CurrencyCode CurrencyCode { get; set; }
        
        /// <summary>
        /// Среда опроса статуса оплаты 
        /// </summary>
        [JsonProperty("subenv/s")]
        [CanBeNull]
        public string SubEnv { get; set; }

        /// <inheritdoc />
        public override void Sanitize()
        {
            // The money fields are decimal, labelled m, and they are reset to 0 rather than to a
            // separate unset value.
            base.Sanitize();

            Revenue = 0;
            Profit = 0;
            // Provider is reset to an explicit None, but CurrencyCode falls back to its type's
            // default.
            Provider = TdEnums.Provider.None;
            Paynum = 0;
            Item = default;
            Amount = 0;
            Tax = 0;
            TaxCountry = 0;
            CurrencyCode = default;
            // SubEnv is marked as possibly null, and after a reset it is null.
            SubEnv = default;
        }
    }
}
