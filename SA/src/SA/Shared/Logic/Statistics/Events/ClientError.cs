/*
 * Statistics event for a client error, carrying its type and name plus the message, inner message
 * and stack trace as strings; Sanitize clears all five after the shared fields.
 */
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.TdEnums;
using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    public sealed class ClientError : GameEvent
    {
        internal ClientError()
        { }

        public override string type => "client_error";

        public ErrorType ErrorType { get; set; }
        public ErrorName ErrorName { get; set; }

        [JsonProperty("message/s")]
        public string Message { get; set; }

        [JsonProperty("inner_message/s")]
        public string InnerMessage { get; set; }

        [JsonProperty("stack_trace/s")]
        public string StackTrace { get; set; }

        public override void Sanitize()
        {
            base.Sanitize();

            // ErrorType and ErrorName are cleared to null, not to a None member.
            ErrorType   = null;
            ErrorName   = null;

            Message = null;
            InnerMessage = null;
            StackTrace = null;
        }
    }
}
