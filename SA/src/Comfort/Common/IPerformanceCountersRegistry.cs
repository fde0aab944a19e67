namespace Comfort.Common
{
    /// <summary>
    /// Where performance counters would be registered. The monitors accept null for none.
    /// </summary>
    public interface IPerformanceCountersRegistry
    {
    }
}
