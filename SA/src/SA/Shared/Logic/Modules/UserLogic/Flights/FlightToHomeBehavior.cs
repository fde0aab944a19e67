/*
 * Runs the return leg of a flight as a timeline that starts at the given time, lasts the given
 * duration and then calls Flight.OnToHomeFlightDone. A manual return dismisses the flight and
 * raises a return warning before the common pre-enter time is recorded.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed class FlightToHomeBehavior : FlightTimelineBehavior<FlightToHomeBehavior.Params>
    {
        public sealed class Params : FlightBehaviorParams
        {
            public Params()
            {
            }

            public TimeSpan ToTargetDuration { get; set; }
            public DateTime StartTime { get; set; }
            public bool ManualReturn { get; set; }
        }

        public FlightToHomeBehavior(Flight flight) : base(flight)
        {
        }
        
        public FlightToHomeBehavior(FlightBehaviorInfo info, Flight flight) : base(info, flight)
        {
        }
        
        public override FlightStatusType Status => FlightStatusType.ToHome;

        protected override string TimelineName => "FlightToHome";

        protected override VoidResult PreEnter(Params behaviorParams)
        {
            // Only with ManualReturn set are the flight dismissed and map warnings notified;
            // otherwise just the time is recorded.
            if (behaviorParams.ManualReturn)
            {
                Flight.Dismiss();
                User.Context.GlobalMapWarnings.OnFlightReturn(User, Flight);
            }

            return base.PreEnter(behaviorParams);
        }

        protected override VoidResult Enter(Params behaviorParams)
        {
            VoidResult timelineResult = StartTimeline(behaviorParams.ToTargetDuration, behaviorParams.StartTime);
            // On failure the start hooks are skipped and the failed result goes back to the
            // caller.
            if (timelineResult.Failure)
            {
                SharedLogs.Instance.LogError($"Failed to start flight {Flight} to home");
                return timelineResult;
            }

            // The flight and warning start hooks run only after the timeline has started.
            Flight.OnFlightToHomeStart();
            User.Context.GlobalMapWarnings.OnFlightToHomeStart(User, Flight);
            
            return ErrorCode.None;
        }

        protected override void Callback()
        {
            Flight.OnToHomeFlightDone();
        }
    }
}
