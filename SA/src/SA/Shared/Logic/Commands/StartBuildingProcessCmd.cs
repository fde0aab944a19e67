/*
 * Starts construction of a building on a planet, with EntityId from the base class naming the
 * building. Validation asks the planet whether the process can start, and execution hands the id
 * to the buildings module.
 */
using SA.Common;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;
using MessagePack;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class StartBuildingProcessCmd : EntityCmdBase
    {
        protected override VoidResult Execute(User user, UserPlanet planet, string buildingId)
        {
            return planet.BuildingsModule.StartConstruction(EntityId);
		}

        protected override VoidResult Validate(User user, UserPlanet planet)
        {
            var validationResult = planet.CanStartBuildingProcess(EntityId);

            // The cast to VoidResult gives both branches of the conditional one type; a failed
            // check keeps only its error code.
            return validationResult.Success ? (VoidResult)ErrorCode.None : VoidResult.CreateFailedValidation(validationResult.ErrorCode);
		}
	}

}
