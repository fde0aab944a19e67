/*
 * Describes a response_timeout statistics event holding a command name string and an unsigned
 * delay, with a public constructor; Sanitize resets both to null and zero after the base reset.
 */
using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.TdEnums;
namespace SA.Shared.Logic.Statistics.Events
{
    public class ResponseTimeoutEvent:GameEvent
    {
        public ResponseTimeoutEvent()
        {

        }

        public override string type { get { return "response_timeout"; } }
        [JsonProperty("command/s")]
        public string CommandName { get; set; }
        [JsonProperty("delay/ui32")]
        public uint DelayMs { get; set; }
        public override void Sanitize()
        {
            base.Sanitize();
            DelayMs = 0;
            CommandName = null;
        }
    }
}
