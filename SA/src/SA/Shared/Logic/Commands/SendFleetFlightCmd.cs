/*
 * Sends a fleet from the user's planet on a mission, carrying resources. The mission and resources
 * are serialized with MessagePack at keys 4 and 5, after the base class's keys 1 to 3. Validate
 * runs the base checks first and then checks the resources. Execute reruns the base execution,
 * filters the mission, builds the fleet through the base helper and passes it to the flights
 * module with the target, speed factor, resources and start time.
 */
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.UserLogic;
using MessagePack;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class SendFleetFlightCmd : SendFleetFlightCmdBase
    {
        [Key(4)]
        public FlightMissionType Mission { get; set; }

        [Key(5)]
        public SA.Shared.Logic.Storable.UserLogic.Resources Resources { get; set; }

        [IgnoreMember]
        protected override FlightMissionType MissionType
        {
            get { return Mission; }
        }

        public override VoidResult Validate(User user)
        {
            VoidResult baseValidationResult = base.Validate(user);
            if (baseValidationResult.Failure)
            {
                return baseValidationResult;
            }

            // Compares the cargo against default(Resources) with the type's own less-than
            // operator; when that is true, validation fails with Fleet_InvalidResources.
            if (Resources < default(SA.Shared.Logic.Storable.UserLogic.Resources))
            {
                return VoidResult.CreateFailedValidation(ErrorCode.Fleet_InvalidResources);
            }

            return ErrorCode.None;
        }

        public override VoidResult Execute(User user)
        {
            VoidResult baseResult = base.Execute(user);
            if (baseResult.Failure)
            {
                return baseResult;
            }

            // The mission is checked only here, so Validate can pass for a mission that Execute
            // then rejects with Flight_MissionNotSupported.
            switch (Mission)
            {
                case FlightMissionType.Attack:
                case FlightMissionType.GeneralEspionage:
                    break;

                default:
                    return ErrorCode.Flight_MissionNotSupported;
            }

            var basicFlightResult = ValidateAndCreateFleet(user);
            if (basicFlightResult.Failure)
            {
                return basicFlightResult;
            }

            // The fleet built from the command's units goes in as the first argument, together
            // with the serialized target, mission, speed, cargo and start time.
            return user.Flights.CreateAndStartFleetFlight(basicFlightResult.Data, TargetPlanet, Mission, SpeedFactor, Resources, TimeStart);
        }
    }

}
