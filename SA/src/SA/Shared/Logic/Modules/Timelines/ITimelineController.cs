/*
 * Starts, adds, stops and speeds up timelines keyed by an equatable id. Start and speed-up return
 * the timeline inside a DataResult, while adding returns only a VoidResult.
 */
using System;
using SA.Shared.Logic.Commands.Results;

namespace SA.Shared.Logic.Modules.Timelines {
    public interface ITimelineController<TTimelineId> where TTimelineId : IEquatable<TTimelineId> {
        DataResult<Timeline<TTimelineId>> StartTimelineProcess(TTimelineId timelineId, TimeSpan duration, Action callback, string name);

        /// <summary>
        /// Same as the overload above, but the caller sets the start time instead of leaving it
        /// implicit.
        /// </summary>
        DataResult<Timeline<TTimelineId>> StartTimelineProcess(TTimelineId timelineId, TimeSpan duration, Action callback, DateTime startTime, string name);

        VoidResult AddTimelineProcess(Timeline<TTimelineId> timeline);

        void StopTimelineProcess(TTimelineId timelineId);

        DataResult<Timeline<TTimelineId>> SpeedUpTimelineProcess(Timeline<TTimelineId> timeline, TimeSpan speedUp);
    }
}
