using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Событие отправляется при смене онлайн статуса игры
    /// </summary>
    public class OnlineEvent : Abstract.GameEvent
    {
        /// <summary>
        /// Включен ли онлайн
        /// </summary>
        [JsonProperty("value/ui8")]
        public byte IsOnline { get; set; }

        /// <inheritdoc />
        public override string type => "online";

        /// <inheritdoc />
        public override void Sanitize()
        {
            // This call clears the shared event state before the online flag is reset to zero.
            base.Sanitize();

            // The flag is a byte labelled ui8, so only 0 and 1 are expected; zero is the state
            // after a reset.
            IsOnline = 0;
        }
    }
}
