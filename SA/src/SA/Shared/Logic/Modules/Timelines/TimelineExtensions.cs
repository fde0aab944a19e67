/*
 * Extension helpers that test whether an optional timeline is running and copy a Timeline into the
 * info objects used elsewhere. The user-timeline overload unwraps the inner TimelineId and also
 * records the original stop time and speed-up kind, while the Guid overload copies only the id,
 * name, active flag and both times.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.Timelines
{
    /// <summary>
    /// Both ToInfo overloads return null for an uninited timeline, so callers must handle null.
    /// </summary>
    public static class TimelineExtensions
    {
        /// <summary>
        /// A null timeline counts as inactive; otherwise it must be inited and not yet past its
        /// stop time.
        /// </summary>
        public static bool IsActive<T>(this Timeline<T>? timeline) where T : IEquatable<T>
        {
            return timeline.HasValue && timeline.Value.IsActive;
        }

        /// <summary>
        /// The original stop time is passed in because StopTime already reflects any speed up
        /// applied.
        /// </summary>
        public static TimelineProcessInfo ToInfo(this Timeline<UserTimelineId> timeline, 
            DateTime originalStopTime, GameParameters.SpeedUpParams.Sufs speedUpType = GameParameters.SpeedUpParams.Sufs.None)
        {
            // IsStarted copies IsActive, so it reads false once the stop time has passed.
            return timeline.IsInited 
                ? new TimelineProcessInfo
                {
                    Id = timeline.Id.TimelineId,
                    Name = timeline.Name,
                    IsStarted = timeline.IsActive,
                    StartTime = timeline.StartTime,
                    StopTime = timeline.StopTime,
                    OriginalStopTime = originalStopTime,
                    SpeedUpType = speedUpType
                } 
                : null;
        }
        
        public static GlobalTimelineProcessInfo ToInfo(this Timeline<Guid> timeline)
        {
            // The Guid is stored as it is, with no inner id to unwrap.
            return timeline.IsInited 
                ? new GlobalTimelineProcessInfo()
                {
                    Id = timeline.Id,
                    Name = timeline.Name,
                    IsStarted = timeline.IsActive,
                    StartTime = timeline.StartTime,
                    StopTime = timeline.StopTime,
                } 
                : null;
        }
    }
}
