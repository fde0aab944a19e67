/*
 * Each posted event is appended to a list under its lock, and TakeEvents drains that list as one
 * batch. A caller is expected to take a batch, handle it, and then pass the same events to
 * ReleaseEvents.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Statistics;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace Core.Statistics
{
    /// <summary>
    /// Queues posted events until the sender takes them; taken events go back to the pool when
    /// released. Safe to use from several threads.
    /// </summary>
    public class StatisticsQueueProcessor : IStatisticsEventCollector, IStatisticsEventProcessor
    {
        private readonly StatisticEventPool _pool;
        private readonly List<StatisticsEvent> _queue = new List<StatisticsEvent>();

        public StatisticsQueueProcessor(StatisticEventPool pool)
        {
            _pool = pool;
        }

        public void CollectEvent<TEvent>(TEvent @event) where TEvent : StatisticsEvent
        {
            lock (_queue)
            {
                _queue.Add(@event);
            }
        }

        public IList<StatisticsEvent> TakeEvents()
        {
            lock (_queue)
            {
                // The copy and the Clear run under the same lock, so an event added meanwhile
                // lands in this batch or the next one, never both and never neither.
                var events = new List<StatisticsEvent>(_queue);
                _queue.Clear();
                return events;
            }
        }

        /// <summary>
        /// This loop takes no lock of its own, since the pool guards itself; released events are
        /// sanitized and may be handed out again, so the caller must stop using them.
        /// </summary>
        public void ReleaseEvents(IEnumerable<StatisticsEvent> processedEvents)
        {
            foreach (StatisticsEvent statisticsEvent in processedEvents)
            {
                _pool.Release(statisticsEvent);
            }
        }
    }
}
