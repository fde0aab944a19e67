using System.Collections.Generic;

namespace SA.Shared.Logic.Statistics.Events
{
    /// <summary>
    /// Unit counts of an analytics event, by unit id; written to the event as a JSON object.
    /// </summary>
    public sealed class Units : Dictionary<string, int>
    {
        public Units()
        {
        }

        public Units(IDictionary<string, int> counts) : base(counts)
        {
        }
    }
}
