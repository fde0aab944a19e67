/*
 * Defines a command that brings every unit in the current planet's bunker back. Validate hands the
 * whole bunker fleet to ValidateRecall. Execute calls RecallAllUnitsFromBunker. Both fail with
 * Galaxy_PlanetNull when the user has no current planet.
 */
using System.Linq;
using MessagePack;
using SA.Common;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Moves every unit hidden in the bunker of the home planet back to the planet.
    /// </summary>
    [MessagePackObject]
    public sealed class RecallAllUnitsFromBunkerCmd : RemoteFirstCommand
    {
        public override VoidResult Execute(User user)
        {
            var originalResult = base.Execute(user);
            if (originalResult.Failure)
            {
                return originalResult;
            }

            var planet = user.Planets.Planet;
            // This check is repeated from Validate so that Execute also holds when it is called
            // without validation.
            if (planet == null)
            {
                return VoidResult.CreateFailed(ErrorCode.Galaxy_PlanetNull);
            }

            return planet.BunkerBuilding.RecallAllUnitsFromBunker();
        }

        public override VoidResult Validate(User user)
        {
            var planet = user.Planets.Planet;
            if (planet == null)
            {
                return VoidResult.CreateFailedValidation(ErrorCode.Galaxy_PlanetNull);
            }

            var bunker = planet.BunkerBuilding;
            // The units in the bunker fleet are turned into a list of IFleetUnit, so the check
            // covers every unit that is currently hidden.
            var validationResult = bunker.ValidateRecall(bunker.Fleet.Units.SafeCast<IFleetUnit>().ToList());
            if (validationResult.Success)
            {
                return validationResult;
            }

            // The failure is rebuilt as a validation failure and keeps both the error code and the
            // message.
            return VoidResult.CreateFailedValidation(validationResult.ErrorCode, validationResult.Message);
        }
    }
}
