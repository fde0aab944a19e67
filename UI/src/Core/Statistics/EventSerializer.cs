/*
 * Both overloads go through Newtonsoft.Json with the same settings. SerializeToBytes encodes the
 * array form as UTF-8.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace Core.Statistics
{
    /// <summary>
    /// Writes statistics events as JSON: one event as an object, several as an array.
    /// </summary>
    public class EventSerializer
    {
        /// <summary>
        /// Properties whose value is null are left out of the JSON.
        /// </summary>
        private readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        public string SerializeToString(StatisticsEvent statisticsEvent)
        {
            return JsonConvert.SerializeObject(statisticsEvent, _settings);
        }

        public string SerializeToString(IEnumerable<StatisticsEvent> events)
        {
            return JsonConvert.SerializeObject(events, _settings);
        }

        public byte[] SerializeToBytes(ICollection<StatisticsEvent> events)
        {
            // The result is always an array, even for a single event. Encoding.UTF8.GetBytes
            // writes no byte-order mark.
            return Encoding.UTF8.GetBytes(SerializeToString(events));
        }
    }
}
