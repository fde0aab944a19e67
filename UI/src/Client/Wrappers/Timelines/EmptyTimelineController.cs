/*
 * Stands in as a timeline controller that holds no timelines. Lookups find nothing and report that
 * nothing exists. Every start, load and speed-up call returns the NotSupportedInEmptyMode error
 * code through an implicit conversion to the result type. Stop and instant-complete accept any id
 * and do nothing, returning nothing, so they give the caller no sign that the request was ignored.
 */
using System;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace Client.Wrappers.Timelines
{
    public sealed class EmptyTimelineController : IUserTimelineController
    {
        public UserTimelineEntry FindTimelineProcess(int id)
        {
            // Returns null for any id, including ids that some other controller might hold.
            return null;
        }

        public bool TimelineProcessExists(int id)
        {
            return false;
        }

        public DataResult<UserTimelineEntry> StartTimelineProcess(TimeSpan duration, Action callback,
            TimelineCompletionType completionType, string name, SpeedUpParams.Sufs speedUpType = SpeedUpParams.Sufs.Default)
        {
            // The callback is never stored or invoked, so a caller waiting on it gets no further
            // notification.
            return ErrorCode.NotSupportedInEmptyMode;
        }

        public DataResult<UserTimelineEntry> StartTimelineProcess(TimeSpan duration, Action callback,
            TimelineCompletionType completionType,
            DateTime startTime, string name, SpeedUpParams.Sufs speedUpType = SpeedUpParams.Sufs.Default)
        {
            return ErrorCode.NotSupportedInEmptyMode;
        }

        public DataResult<UserTimelineEntry> StartTimelineProcess(TimeSpan duration, Action callback,
            int timelineId, TimelineCompletionType completionType, string name,
            DateTime startTime = new DateTime(), SpeedUpParams.Sufs speedUpType = SpeedUpParams.Sufs.Default)
        {
            return ErrorCode.NotSupportedInEmptyMode;
        }

        public DataResult<UserTimelineEntry> LoadTimelineProcess(TimelineProcessInfo timelineProcessInfo,
            Action callback, TimelineCompletionType completionType)
        {
            return ErrorCode.NotSupportedInEmptyMode;
        }

        public void StopTimelineProcess(int timelineId)
        {
        }

        public void InstantCompleteTimelineProcess(int timelineId)
        {
        }

        /// <summary>
        /// Returns the same error code whatever the id or speed-up type.
        /// </summary>
        public VoidResult SpeedUpTimelineProcess(int timelineProcessId, string type)
        {
            return ErrorCode.NotSupportedInEmptyMode;
        }
    }
}
