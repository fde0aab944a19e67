/*
 * Moves units between the user's home planet and its bunker building, in the direction set by Add,
 * with the units at MessagePack key 2. Validate fails if there is no home planet, checks the unit
 * list with AreValid, then asks the bunker to validate the transfer. Execute runs the
 * RemoteFirstCommand step, checks the planet again and calls UpdateFromPlanet. Bunker errors about
 * units missing from the base count as warnings.
 */
using System.Linq;
using SA.Common;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;
using System.Collections.Generic;
using MessagePack;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public class UpdateBunkerCmd : RemoteFirstCommand
	{
        [Key(0)]
        public PlanetId Id { get; set; }

		[Key(1)]
		public bool Add { get; set; }

        [Key(2)]
        public IList<UnitInfo> Units { get; set; }
           
        public override VoidResult Execute(User user)
        {
            VoidResult originalResult = base.Execute(user);
            if (originalResult.ErrorCode != ErrorCode.None)
            {
                return originalResult;
            }
       
            var planet = user.Planets.Planet;
            if (planet == null)
            {
                // Execute reports the missing planet as a plain failure, while Validate reports
                // the same code as a validation failure.
                return VoidResult.CreateFailed(ErrorCode.Galaxy_PlanetNull);
            }

            // SafeCast turns the UnitInfo list into IFleetUnit items for the bunker.
            var bunkerUpdateResult = planet.BunkerBuilding.UpdateFromPlanet(Add, Units.SafeCast<IFleetUnit>());
            return bunkerUpdateResult;
        }

        public override VoidResult Validate(User user)
        {
            var planet = user.Planets.Planet;
            if (planet == null)
            {
                return VoidResult.CreateFailedValidation(ErrorCode.Galaxy_PlanetNull);
            }

            // The sequence is materialized once so that AreValid and the bunker check see the same
            // array.
            var units = Units.SafeCast<IFleetUnit>().ToArray();
            var unitsValidationResult = units.AreValid();
            if (unitsValidationResult.Failure)
            {
                LogInvalidArgs(user);
                // The error code and message from the unit check are kept in the wrapped failure.
                return VoidResult.CreateFailedValidation(unitsValidationResult.ErrorCode, unitsValidationResult.Message);
            }

            var bunkerValidationResult = planet.BunkerBuilding.Validate(units, Add);
            if (bunkerValidationResult.Success)
            {
                return bunkerValidationResult;
            }

            return VoidResult.CreateFailedValidation(bunkerValidationResult.ErrorCode, bunkerValidationResult.Message);
        }

        /// <summary>
        /// True when the base already treats the code as a warning, or for either bunker code about
        /// missing or too few units in the base; any other code gives false.
        /// </summary>
        public override bool IsErrorCodeWarning(ErrorCode originalCode)
        {
            var originalCheck = base.IsErrorCodeWarning(originalCode);
            if (!originalCheck)
            {
                switch (originalCode)
                {
                    case ErrorCode.Bunker_NoUnitWithIdFoundInBase:
                    case ErrorCode.Bunker_NotEnoughUnitsWithIdFoundInBase:
                        return true;
                }
                return false;
            }
            return true;
        }
    }
}
