/*
 * Holds the concurrency settings: a worker count, a task scheduler and a maximum degree of
 * parallelism. The constructor rejects a null scheduler, and any count or parallelism of zero or
 * less, so a built instance always carries a scheduler and positive numbers.
 */
using System;
using System.Threading.Tasks;

namespace SA.Network
{
    public sealed class ConcurrencyConfig
    {
        public ConcurrencyConfig(int workerCount, TaskScheduler taskScheduler, int maxDegreeOfParallelism)
        {
            if (taskScheduler == null)
            {
                throw new ArgumentNullException(nameof(taskScheduler));
            }

            if (workerCount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(workerCount));
            }

            if (maxDegreeOfParallelism <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxDegreeOfParallelism));
            }

            WorkerCount = workerCount;
            TaskScheduler = taskScheduler;
            MaxDegreeOfParallelism = maxDegreeOfParallelism;
        }

        public int WorkerCount { get; }

        public TaskScheduler TaskScheduler { get; }

        public int MaxDegreeOfParallelism { get; }
    }
}
