/*
 * Starts a plain flight from the user's home planet to a target planet, with a mission and start
 * time and no fleet attached. Validate fails if the user has no home planet, then defers to the
 * flights module's CanCreatePlainFlight. Execute runs the base RemoteFirstCommand step and creates
 * the flight only if that step succeeds. IsErrorCodeWarning adds several flight and target codes
 * to the base set of warnings.
 */
using System;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using MessagePack;

namespace SA.Shared.Logic.Commands
{

    [MessagePackObject]
    public sealed class SendPlainFlightCmd : RemoteFirstCommand
    {
        [Key(0)]
        public PlanetId TargetPlanet { get; set; }

        [Key(1)]
        public FlightMissionType Mission { get; set; }

        [Key(2)]
        public DateTime StartTime { get; set; }

        public override VoidResult Execute(Modules.UserLogic.User user)
        {
            var originalResult = base.Execute(user);
            if (originalResult.Failure)
            {
                return originalResult;
            }

            return user.Flights.CreatePlainFlight(TargetPlanet, Mission, StartTime);
        }

        public override VoidResult Validate(Modules.UserLogic.User user)
        {
            var planet = user.Planets.Planet;
            if (planet == null)
            {
                return VoidResult.CreateFailed(ErrorCode.Galaxy_HomePlanetNull);
            }

            var flightData = user.Flights.CanCreatePlainFlight(TargetPlanet, Mission);
            // A None code passes through as success; any other code is wrapped as a validation
            // failure.
            return flightData == ErrorCode.None ? flightData : VoidResult.CreateFailedValidation(flightData);
        }

        public override string ToString()
        {
            return string.Format("Command:{0}; TargetPlanet:{1}; Mission:{2}", GetType(), TargetPlanet, Mission);
        }

        /// <summary>
        /// Returns true if the base class already treats the code as a warning; otherwise only the
        /// five codes listed below count.
        /// </summary>
        public override bool IsErrorCodeWarning(ErrorCode originalCode)
        {
            var originalCheck = base.IsErrorCodeWarning(originalCode);

            if (!originalCheck)
            {
                // Reason: All these error codes are happened from the perspective of source player
                // if Command execution fails because of them it does not matter if
                // current Player (param: user) is Source or Target
                return originalCode == ErrorCode.Galaxy_EntityNull ||
                       originalCode == ErrorCode.Flight_TargetCannotBeAttacked ||
                       originalCode == ErrorCode.Flight_InappropriateTarget ||
                       originalCode == ErrorCode.Unit_Null ||
					   originalCode == ErrorCode.Flight_SpyLimitReached;
            }
            return true;
        }
    }

}
