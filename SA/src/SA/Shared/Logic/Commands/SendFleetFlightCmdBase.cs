/*
 * Shared base for commands that send a fleet to a target planet. It carries the target, a speed
 * factor and a start time, and each subclass supplies the mission type through an abstract
 * property. Validate checks the speed range and the unit list, then asks the user's flights module
 * whether such a flight can be created. Subclasses call ValidateAndCreateFleet to get the fleet
 * before launching it.
 */
using System;
using System.Linq;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using MessagePack;

namespace SA.Shared.Logic.Commands
{

    public abstract class SendFleetFlightCmdBase : FleetFlightCmdBase
    {
        public SendFleetFlightCmdBase()
        {
            // The speed starts at 1.0, the top of the range that Validate accepts.
            SpeedFactor = 1.0f;
        }

        [Key(1)]
        public PlanetId TargetPlanet { get; set; }

        [Key(2)]
        public float SpeedFactor { get; set; }

        [Key(3)]
        public DateTime TimeStart { get; set; }

        [IgnoreMember]
        protected abstract FlightMissionType MissionType { get; }

        protected DataResult<BasicFlight> ValidateAndCreateFleet(User user)
        {
            // Delegates to CreateFleet from the parent class and adds no further checks here.
            return CreateFleet(user);
        }

        public override VoidResult Validate(User user)
        {
            // The accepted range is (0, 1]: 0.5 passes, while 0 or 1.2 fail with
            // Fleet_InvalidSpeedFactor.
            if ((SpeedFactor <= 0.0f) || (SpeedFactor > 1.0f))
            {
                LogInvalidArgs(user);
                return VoidResult.CreateFailed(ErrorCode.Fleet_InvalidSpeedFactor);
            }

            VoidResult unitsValidationResult = Units.AreValid();
            if (unitsValidationResult.Failure)
            {
                LogInvalidArgs(user);
                return VoidResult.CreateFailedValidation(unitsValidationResult);
            }

            var units = Units.ToList();
            // Units are copied into a list before being handed to CanCreateFleetFlight, together
            // with the mission from the subclass.
            var result = user.Flights.CanCreateFleetFlight(TargetPlanet, MissionType, units, SpeedFactor);
            return result != ErrorCode.None ? VoidResult.CreateFailedValidation(result) : ErrorCode.None;
        }

        public override string ToString()
        {
            return string.Format("Command:{0}; TargetPlanet:{1}; Mission:{2}; Speed:{3}", GetType().FullName, TargetPlanet, MissionType, SpeedFactor);
        }
    }

}
