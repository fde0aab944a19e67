/*
 * Handles the outbound leg of a flight. On entry it starts a timeline for the one-way travel time,
 * measured from the given start time, and marks the flight as started. When the timeline
 * completes, Callback reports arrival, logs it, and switches the flight to FlightMissionBehavior
 * with the travel duration. OnMissionImpossible sends the flight back with no action result.
 */
using System;

using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules;
using SA.Shared.Logic.Modules.UserLogic.Flights.Behaviours.Abstract;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{

	public sealed class FlightToTargetBehaviour : FlightTimelineBehavior<FlightToTargetBehaviour.Params>
	{
		public FlightToTargetBehaviour(Flight flight): base(flight)
		{
		}
		public FlightToTargetBehaviour(FlightBehaviorInfo info, Flight flight): base(info, flight)
		{
		}

		public override FlightStatusType Status => FlightStatusType.ToTarget;

		public sealed class Params : FlightBehaviorParams 
		{
			public Params()
			{
			}

			public DateTime StartTime { get; set; }

		}

		protected override string TimelineName => "FlightToTarget";
		protected override VoidResult Enter(Params behaviorParams)
		{
			var flightTime = Flight.CalculateOneWayTime();
			var timelineResult = StartTimeline(flightTime, behaviorParams.StartTime);
			// If the timeline cannot start, the failure is returned and OnFlightStarted is never
			// called.
			if (timelineResult.Failure)
			{
				return VoidResult.CreateFailed(timelineResult.ErrorCode, $"Failed to start flight for user {User.Id}: {timelineResult.Message}");
			}

			Flight.OnFlightStarted();
			// ErrorCode.None converts to a successful VoidResult.
			return ErrorCode.None;
		}


		protected override void Callback()
		{
			SharedLogs.Instance.Log("OnToTargetFlightDone. Status: " + Status);
			Flight.OnToTargetFlightDone();
			SharedLogs.Instance.Log(
				$"Flight to target done. Type: {Flight.Mission}. Target: {Flight.TargetPlanetId}"
				, Flight.User.Id
			);
			// The outbound timeline's total time is passed on as ToTargetDuration.
			Flight.SetBehavior(new FlightMissionBehavior(Flight), 
				new FlightMissionBehavior.Params
				{
					ToTargetDuration = Timeline.TotalTime
				}
				);
		}

		public void OnMissionImpossible()
		{
			// The result is set before Return so the return trip carries it.
			Flight.ActionResult = FlightActionResult.ReturnNoAction;
			Flight.Return(true);
		}


	}
}
