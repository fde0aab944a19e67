/*
 * Runs the stage in which a flight carries out its mission. Enter stores the outbound duration and
 * hands the flight to the mission handler, which reports back through OnActionPerformed or
 * OnMissionImpossible. That report records the result, notifies map warnings and flight events,
 * and starts a short timeline. When the timeline completes, it calls Flight.OnMissionEnded with
 * the stored duration.
 */
using System;
using System.Diagnostics;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed class FlightMissionBehavior : FlightTimelineBehavior<FlightMissionBehavior.Params>
    {
        public sealed class Params : FlightBehaviorParams
        {
            public Params()
            {
            }

            public TimeSpan ToTargetDuration { get; set; }
        }

        public FlightMissionBehavior(Flight flight) : base(flight)
        {
        }

        public FlightMissionBehavior(FlightBehaviorInfo info, Flight flight) : base(info, flight)
        {
            // On load, an OnMission status means the action already happened. The duration is
            // restored only when the saved info is a timeline info; otherwise it stays null.
            _hasPerformed = info.Status == FlightStatusType.OnMission;
            _toTargetDuration = (info as FlightTimelineBehaviorInfo)?.ToTargetDuration;
        }

        public override FlightStatusType Status => _hasPerformed
            ? FlightStatusType.OnMission
            : FlightStatusType.Performing;

        protected override string TimelineName => "FlightMission";

        protected override VoidResult Enter(Params behaviorParams)
        {
            _toTargetDuration = behaviorParams.ToTargetDuration;

            User.Context.MissionHandler.HandleMission(Flight);

            return ErrorCode.None;
        }

        private bool _hasPerformed;
        private TimeSpan? _toTargetDuration;

        /// <summary>
        /// Both guards log and return without changes, so the result is recorded and the timeline
        /// started at most once.
        /// </summary>
        public void OnActionPerformed(FlightActionResult result, bool impossible)
        {
            if (Finished)
            {
                SharedLogs.Instance.LogError("Flight behavior already finished " + new StackTrace());
                return;
            }
            
            if (_hasPerformed)
            {
                SharedLogs.Instance.LogError(
                    $"Flight action has already been performed for {Flight}, current action result: {Flight.ActionResult} {new StackTrace()}");
                return;
            }

            SharedLogs.Instance.Log("Action on target performed. Type: " + Flight.Mission +
                                    ". Target: " + Flight.TargetPlanetId + ". Result: " + result, Flight.User.Id);
            
            Flight.ActionResult = result;

            User.Context.GlobalMapWarnings.OnFlightToTargetDone(User, Flight);
            User.Flights.OnFlightEvent(Flight, FlightEventType.ToTargetDone);

            // Set before the timeline starts, so Status already reads OnMission while the timeline
            // is created and in any info saved afterwards.
            _hasPerformed = true;
            
            StartMissionTimeline(impossible);
        }

        private void StartMissionTimeline(bool impossible)
        {
            bool battle = Flight.Mission == FlightMissionType.Attack ||
                          Flight.Mission == FlightMissionType.Reinforce;

            // Only a possible Attack or Reinforce waits for the battle timeline duration; an
            // impossible attack or any other mission waits 0.5 seconds.
            float durationInSec = battle && !impossible ? GameParams.Instance.BattleTimelineDuration : 0.5f;
            VoidResult timelineResult = StartTimeline(TimeSpan.FromSeconds(durationInSec));

            // A failed start is only logged; the recorded action and OnMission status remain.
            if (timelineResult.Failure)
            {
                SharedLogs.Instance.LogError($"Failed to start mission for flight {Flight.Id}, user {User.Id}: {timelineResult.Message}");
            }
        }

        public void OnMissionImpossible()
        {
            // Treated as a performed action with the no-action return result, and the impossible
            // flag forces the 0.5 second timeline.
            OnActionPerformed(FlightActionResult.ReturnNoAction, true);
        }

        protected override void Callback()
        {
            // Passes the outbound duration saved at Enter or restored on load, which may be null.
            Flight.OnMissionEnded(_toTargetDuration);
        }

        public override FlightBehaviorInfo ToInfo()
        {
            var info = (FlightTimelineBehaviorInfo)base.ToInfo();
            info.ToTargetDuration = _toTargetDuration;
            return info;
        }
    }
}
