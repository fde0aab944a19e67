/*
 * Wraps a caught Exception as a statistics event of type "exception". It derives from
 * StatisticsEvent rather than GameEvent, and Sanitize drops the exception reference.
 */
using System;
using Newtonsoft.Json;

namespace SA.Shared.Logic.Statistics.Events
{
    public sealed class ExceptionEvent : Abstract.StatisticsEvent
    {
        internal ExceptionEvent() { }
        
        public override string type
        {
            get { return "exception"; }
        }

        [JsonProperty("exception")]
        public Exception Exception { get; set; }

        public override void Sanitize()
        {
            base.Sanitize();
            Exception = null;
        }
    }
}
