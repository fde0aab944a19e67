/*
 * Manages a user's timeline entries by int id. Callers can look an entry up, check it exists,
 * start one with a callback, completion type, name and optional speed-up type, or load one from
 * saved TimelineProcessInfo. They can also stop it, complete it at once or speed it up. Starting
 * and loading return the entry inside a DataResult.
 */
using System;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.Timelines {
    public interface IUserTimelineController {

        UserTimelineEntry FindTimelineProcess(int id);

        bool TimelineProcessExists(int id);

        DataResult<UserTimelineEntry> StartTimelineProcess(TimeSpan duration, Action callback, 
            TimelineCompletionType completionType, string name, GameParameters.SpeedUpParams.Sufs speedUpType = GameParameters.SpeedUpParams.Sufs.None);

        DataResult<UserTimelineEntry> StartTimelineProcess(TimeSpan duration, Action callback, 
            TimelineCompletionType completionType, DateTime startTime, string name, GameParameters.SpeedUpParams.Sufs speedUpType = GameParameters.SpeedUpParams.Sufs.None);

        /// <summary>
        /// This is the only start overload where the caller picks the timelineId. An omitted
        /// startTime arrives as default(DateTime), which is DateTime.MinValue.
        /// </summary>
        DataResult<UserTimelineEntry> StartTimelineProcess(TimeSpan duration, Action callback, int timelineId,
            TimelineCompletionType completionType, string name, 
            DateTime startTime = default(DateTime), GameParameters.SpeedUpParams.Sufs speedUpType = GameParameters.SpeedUpParams.Sufs.None);

        /// <summary>
        /// The callback and completion type are passed in separately from the saved info.
        /// </summary>
        DataResult<UserTimelineEntry> LoadTimelineProcess(TimelineProcessInfo timelineProcessInfo, Action callback, TimelineCompletionType completionType);

        void StopTimelineProcess(int timelineId);

        void InstantCompleteTimelineProcess(int timelineId);

        /// <summary>
        /// Here the speed-up type is a string, unlike the Sufs enum the start overloads take.
        /// </summary>
        VoidResult SpeedUpTimelineProcess(int timelineProcessId, string type);
    }
}
