/*
 * Two-step event processing contract: TakeEvents returns a list of StatisticsEvent, and
 * ReleaseEvents receives the processed ones back.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace SA.Shared.Logic.Statistics
{
    public interface IStatisticsEventProcessor
    {
        IList<StatisticsEvent> TakeEvents();
        
        void ReleaseEvents(IEnumerable<StatisticsEvent> processedEvents);
    }
}
