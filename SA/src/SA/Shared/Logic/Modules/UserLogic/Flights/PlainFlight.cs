/*
 * A flight with zero units that finishes as soon as its mission ends, with no return leg home.
 * One-way time comes from FlightUtilities using the home and target planets. Both mission end and
 * a successful instant return complete the flight through OnDone. ToInfo snapshots the flight into
 * a PlainFlightInfo through the base SetInfo.
 */
using System;
using System.Text;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed class PlainFlight : Flight
    {
		public PlainFlight(int id, User user, PlanetId home, IFlightTarget target, FlightMissionType mission)
			: base(id, user, home, target, mission)
		{ }
	    
		public PlainFlight(User user, FlightInfo info) : base(user, info)
		{ }

        public const float ProbeSpeed = 5000;

		protected internal override TimeSpan CalculateOneWayTime()
        {
            return FlightUtilities.CalculatePlainFlightSpan(HomePlanetId, TargetPlanetId);
        }

        public override bool ResumeTimelines(TimelineProcessInfo timelineProcessInfo)
        {
            // A flight found in Performing or OnMission on resume is finished at once with
            // ReturnNoAction and reports false instead of resuming. Other statuses defer to the
            // base.
            switch (Status)
            {
                case FlightStatusType.Performing:
                case FlightStatusType.OnMission:
                    OnMissionEndedInternal(null, FlightActionResult.ReturnNoAction);
                    return false;

                default:
                    return base.ResumeTimelines(timelineProcessInfo);
            }
        }

        public override FlightInfoBase ToInfo()
        {
            var result = new PlainFlightInfo();
            SetInfo(result);
            return result;
        }

        public override bool Return(bool force)
        {
            // Refuses a normal return whatever force is. The flight ends only through
            // InstantReturn or the end of its mission.
            return false;
        }

        public override VoidResult InstantReturn()
        {
            switch (Status)
            {
                // ToHome is logged as an error and then rejected like None with
                // Flight_StatusInvalid.
                case FlightStatusType.ToHome:
                    SharedLogs.Instance.LogError("Invalid flight state on instant return: " + this);
                    goto case FlightStatusType.None;

                case FlightStatusType.None:
                case FlightStatusType.Initial:
                case FlightStatusType.Performing:
                    return VoidResult.CreateFailed(ErrorCode.Flight_StatusInvalid, $"Can't instant return flight {this}");

                // An already finished flight succeeds without acting, so repeated calls do
                // nothing.
                case FlightStatusType.Done:
                    return ErrorCode.None;

                // Any other status cancels the running behavior and then completes the flight.
                default:
                    CancelCurrentBehavior();
                    OnDone();
                    return ErrorCode.None;
            }
        }

        protected override void OnMissionEndedInternal(TimeSpan? returnDuration, FlightActionResult actionResult)
        {
            // returnDuration is ignored, because the flight completes here rather than starting a
            // trip home.
            SharedLogs.Instance.Log($"Mission on target done. Type: {Mission}. Target: {TargetPlanetId}. ActionResult: {ActionResult}", this.User.Id);
            OnDone();
        }

        public override int UnitsCount => 0;

        protected override StringBuilder GetString(StringBuilder sb = null)
        {
            // Creates a builder when none is passed and adds the "Plain:" prefix before the base
            // text.
            sb = sb ?? new StringBuilder();
            sb.Append("Plain:");
            return base.GetString(sb);
        }
	}
}
