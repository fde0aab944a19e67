using System;

namespace Comfort.Net.Dispatching
{
    /// <summary>
    /// Runs network work on one thread: scheduled actions, the receive action when TryReceive
    /// asks for it, and the ping action when the line has been quiet.
    /// </summary>
    public interface IDispatchingScheduler
    {
        Action ReceiveAction { get; set; }
        Action PingAction { set; }
        void SetSettings(ISchedulerSettings settings);
        void ScheduleExecution(Action action);
        void TryReceive();
    }

    /// <summary>
    /// Settings a scheduler may apply, such as a simulated lag.
    /// </summary>
    public interface ISchedulerSettings
    {
    }
}
