/*
 * Names the stopping rules for a task queue: run all, stop on complete, or stop on error.
 */
namespace SA.Common
{
    public enum TaskQueueMode
    {
        RunAll,
        StopOnComplete,
        StopOnError
    }
}
