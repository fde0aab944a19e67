/*
 * Contract with a single Set method that receives a StatisticsEvent.
 */
namespace SA.Shared.Logic.Statistics.Events.Abstract
{
    public interface IStatisticsEventBaseSetter
    {
        void Set(StatisticsEvent @event);
    }
}
