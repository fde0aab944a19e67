using SA.Shared.Logic.Modules.Timelines;

namespace SA.Shared.Logic.Modules.UserLogic.Timelines
{
    /// <summary>
    /// A user's timed process that callers can wait on.
    /// </summary>
    public interface IAwaitableUserTimelineProcess : IAwaitableTimelineProcess<UserTimelineId, ITimelineProcess>
    {
    }
}
