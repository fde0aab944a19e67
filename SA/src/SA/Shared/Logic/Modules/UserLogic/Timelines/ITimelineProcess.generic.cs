/*
 * Read-only view of a timed process: start and stop times, remaining and total spans, and state
 * flags. It also exposes both a typed FullId and an int TimelineId. The id type is covariant and
 * must be equatable to itself. TimelineCompletionType alongside runs from None 0 to
 * LocalWaitForRemote 3.
 */
using System;

namespace SA.Shared.Logic.Modules.UserLogic.Timelines
{
    public interface ITimelineProcess<out TTimelineId>
        where TTimelineId : IEquatable<TTimelineId>
    {
        DateTime StartTime { get; }
        DateTime StopTime { get; }

        TimeSpan RemainingTime { get; }
        TimeSpan TotalTime { get; }
        bool IsActive { get; }
        bool IsTimeOver { get; }
        bool IsComplete { get; }
        TTimelineId FullId { get; }
        int TimelineId { get; }
    }

    public enum TimelineCompletionType
    {
        None,
        Remote,
        Local,
        LocalWaitForRemote
    }
}
