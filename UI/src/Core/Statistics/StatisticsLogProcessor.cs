using SA.Shared.Logic.Statistics;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace Core.Statistics
{
    /// <summary>
    /// Writes each posted event to the logger and returns it to the pool at once.
    /// </summary>
    public class StatisticsLogProcessor : IStatisticsEventCollector
    {
        private readonly StatisticEventPool _pool;
        private readonly IStatisticsLogger _logger;

        public StatisticsLogProcessor(StatisticEventPool pool, IStatisticsLogger logger)
        {
            _pool = pool;
            _logger = logger;
        }

        public void CollectEvent<TEvent>(TEvent @event) where TEvent : StatisticsEvent
        {
            _logger.LogEvent(@event);
            _pool.Release(@event);
        }
    }
}
