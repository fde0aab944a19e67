/*
 * User timeline process keyed by UserTimelineId, adding OriginalStopTime and a float Progress.
 */
using System;

namespace SA.Shared.Logic.Modules.UserLogic.Timelines
{
    public interface ITimelineProcess : ITimelineProcess<UserTimelineId>
    {
        DateTime OriginalStopTime { get; }

        float Progress { get; }
    }
}
