using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// End-of-event resource and credit totals, with a key prefix separate from events_end.
    /// </summary>
    public class EventsStat : Abstract.GameEvent
    {
        public override string type
        {
            get { return "events_stats"; }
        }

        /// <summary>
        /// id uniquement défini pour un ChallengeVsOtherCommand
        /// </summary>
        [JsonProperty("unique_id/s")]
        public string UniqueId { get; set; }

        /// <summary>
        /// le gain total de resources en metal (en excluant modifiers sur % metal standard) (défini uniquement à la fin de l'évènement)
        /// </summary>
        [JsonProperty("metal_chest_gain/ui64")]
        public ulong MetalChestGain { get; set; }

        /// <summary>
        /// le gain total de resources en poly (dont le modifiers pour % poly standard) (défini uniquement à la fin de l'évènement)
        /// </summary>
        [JsonProperty("poly_chest_gain/ui64")]
        public ulong PolyChestGain { get; set; }

        /// <summary>
        /// le gain total de resources en am (défini uniquement à la fin de l'évènement)
        /// </summary>
        [JsonProperty("am_chest_gain/ui64")]
        public ulong AmChestGain { get; set; }

        /// <summary>
        /// le gain par rapport à la chest début d'la période resource (en tenant compte des modifiers) (défini uniquement à la fin de l'évènement)
        /// </summary>
        [JsonProperty("metal_delta/ui64")]
        public ulong MetalDelta { get; set; }

        /// <summary>
        /// le gain par rapport à la chest en début de l'évènement resource (en tenant compte des modifiers) (défini uniquement à la fin de l'évènement)
        /// </summary>
        [JsonProperty("poly_delta/ui64")]
        public ulong PolyDelta { get; set; }

        /// <summary>
        /// le gain par rapport à la chest en début de l'évènement resource am (défini uniquement à la fin de l'évènement)
        /// </summary>
        [JsonProperty("am_delta/ui64")]
        public ulong AmDelta { get; set; }

        /// <summary>
        /// le nombre total de crédits claimés/ spendés pendant la période de la league (de son début jusqu'à son état actuel) (défini uniquement à la fin de l'évènement)
        /// </summary>
        [JsonProperty("credits_spend/ui32")]
        public uint CreditsSpend { get; set; }

        /// <summary>
        /// le temps total de time skip pendant la league (défini uniquement à la fin de l'évènement)
        /// </summary>
        [JsonProperty("time_skip_sec/ui64")]
        public ulong TimeSkipSec { get; set; }

        /// <summary>
        /// Clears all totals to zero and the id to null before reuse.
        /// </summary>
        public override void Sanitize()
        {
            base.Sanitize();

            UniqueId = null;
            MetalChestGain = 0L;
            PolyChestGain = 0L;
            AmChestGain = 0L;
            MetalDelta = 0L;
            PolyDelta = 0L;
            AmDelta = 0L;
            CreditsSpend = 0;
            TimeSkipSec = 0L;
        }
    }
}
