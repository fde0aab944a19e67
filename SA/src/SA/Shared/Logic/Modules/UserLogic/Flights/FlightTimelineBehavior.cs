/*
 * Base for flight stages that last for a timed process held in the user's timelines module. A
 * stage starts its process with StartTimeline or restores it with Load. Both register
 * CallbackInternal, which runs the subclass Callback and then marks the stage finished.
 * InstantComplete and Cancel act on the same process, and saving stores the process state
 * alongside the common times.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public abstract class FlightTimelineBehavior<TBehaviorParams> : FlightBehavior<TBehaviorParams>, IFlightTimelineBehavior
        where TBehaviorParams : FlightBehaviorParams
    {
        protected abstract string TimelineName { get; }

        protected FlightTimelineBehavior(Flight flight) : base(flight)
        {
        }

        protected FlightTimelineBehavior(FlightBehaviorInfo info, Flight flight) : base(info, flight)
        {
        }

        /// <summary>
        /// Reached through the flight's user, so these operations need a behavior built with a
        /// flight.
        /// </summary>
        private TimelinesModule TimelineController => User.Timelines;

        public Timeline<UserTimelineId> Timeline { get; private set; }

        public VoidResult Load(TimelineProcessInfo timelineInfo)
        {
            if (timelineInfo == null)
            {
                throw new ArgumentNullException(nameof(timelineInfo));
            }

            // The timeline is kept only when loading succeeds, and the result is returned either
            // way so the caller sees any failure.
            DataResult<UserTimelineEntry> timelineResult =
                TimelineController.LoadTimelineProcess(timelineInfo, CallbackInternal, TimelineCompletionType.Remote);

            SetTimeline(timelineResult);

            return timelineResult;
        }

        protected VoidResult StartTimeline(TimeSpan duration, DateTime startTime = default(DateTime))
        {
            // No speed-up option is applied, and the start time is passed through unchanged; it is
            // the default value when the caller gives none.
            DataResult<UserTimelineEntry> timelineResult = TimelineController.StartTimelineProcess(duration, CallbackInternal,
                TimelineCompletionType.Remote, startTime, TimelineName, GameParameters.SpeedUpParams.Sufs.None);
            
            SetTimeline(timelineResult);
            
            return timelineResult;
        }

        public VoidResult InstantComplete()
        {
            // Both checks return an Unknown error naming the flight instead of completing.
            if (Finished)
            {
                return VoidResult.CreateFailed(ErrorCode.Unknown, $"Can't instant return flight {Flight}, " +
                    $"behavior {GetType().Name} already finished");
            }

            Timeline<UserTimelineId> timeline = Timeline;
            if (!timeline.IsInited)
            {
                return VoidResult.CreateFailed(ErrorCode.Unknown, $"Can't instant return flight {Flight}, " +
                    $"timeline not inited");
            }

            TimelineController.InstantCompleteTimelineProcess(timeline.Id.TimelineId);
            
            return ErrorCode.None;
        }

        private void SetTimeline(DataResult<UserTimelineEntry> timelineResult)
        {
            if (timelineResult.Success)
            {
                Timeline = timelineResult.Data.Timeline;
            }
        }

        private void CallbackInternal()
        {
            // Guards against a second completion so Callback runs at most once. Callback runs
            // before OnFinished, so subclasses still see the stage as unfinished.
            if (Finished)
            {
                SharedLogs.Instance.LogError($"Flight {Flight} timeline behavior ({GetType().Name}) already finished");
                return;
            }

            Callback();
            OnFinished();
        }

        protected abstract void Callback();

        public override void Cancel()
        {
            // The cancel time is recorded before the finished check, so even a finished stage gets
            // a new cancel time before the error is logged.
            base.Cancel();

            if (Finished)
            {
                SharedLogs.Instance.LogError($"Can't cancel flight {Flight}, timeline behavior ({GetType().Name}) already finished");
                return;
            }
            
            Timeline<UserTimelineId> timeline = Timeline;
            if (timeline.IsInited)
            {
                // Cancel itself never calls the subclass Callback; it stops the process if one
                // exists and then finishes the stage.
                TimelineController.StopTimelineProcess(timeline.Id.TimelineId);
            }

            OnFinished();
        }

        public override FlightBehaviorInfo ToInfo()
        {
            var info = new FlightTimelineBehaviorInfo();
            SetInfo(info);
            return info;
        }

        protected void SetInfo(FlightTimelineBehaviorInfo info)
        {
            base.SetInfo(info);
            // Saves the process state as of its stop time, with no speed-up option.
            info.TimelineProcess = Timeline.ToInfo(Timeline.StopTime, GameParameters.SpeedUpParams.Sufs.None);
        }
    }
}
