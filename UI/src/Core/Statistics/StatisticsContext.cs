using SA.Shared.Logic.Statistics;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace Core.Statistics
{
    /// <summary>
    /// Makes statistics events from the pool with their base fields filled by the current base
    /// setter, and hands posted events to the collector.
    /// </summary>
    public class StatisticsContext
    {
        private readonly StatisticEventPool _pool;
        private readonly IStatisticsEventCollector _collector;
        private IStatisticsEventBaseSetter _baseSetter;

        public StatisticsContext(StatisticEventPool pool, IStatisticsEventCollector collector, IStatisticsEventBaseSetter baseSetter)
        {
            _pool = pool;
            _collector = collector;
            _baseSetter = baseSetter;
        }

        public void SetBaseSetter(IStatisticsEventBaseSetter baseSetter)
        {
            _baseSetter = baseSetter;
        }

        public TEvent CreateEvent<TEvent>() where TEvent : StatisticsEvent
        {
            TEvent statisticsEvent = _pool.Take<TEvent>();
            _baseSetter.Set(statisticsEvent);
            return statisticsEvent;
        }

        public void PostEvent<TEvent>(TEvent statisticsEvent) where TEvent : StatisticsEvent
        {
            _collector.CollectEvent(statisticsEvent);
        }
    }
}
