/*
 * Logging contract for StatisticsEvent that takes either a single event or a sequence of them.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace SA.Shared.Logic.Statistics
{
    public interface IStatisticsLogger
    {
        void LogEvent(StatisticsEvent @event);
        
        void LogEvents(IEnumerable<StatisticsEvent> events);
    }
}
