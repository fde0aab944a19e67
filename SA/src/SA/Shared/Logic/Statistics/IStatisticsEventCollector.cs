/*
 * Accepts any StatisticsEvent subtype through a generic CollectEvent method.
 */
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace SA.Shared.Logic.Statistics
{
    public interface IStatisticsEventCollector
    {
        void CollectEvent<TEvent>(TEvent @event) where TEvent : StatisticsEvent;
    }
}
