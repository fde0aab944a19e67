/*
 * Queues Count units of the type named by EntityId for production, with Count serialized at
 * MessagePack key 1. Validation runs CanStartUnitProduction on the user's home planet, while
 * Execute starts production on the planet the base class passes in.
 */
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using UnityEngine;
using MessagePack;

namespace SA.Shared.Logic.Commands
{

    [MessagePackObject]
    public sealed class StartUnitProductionCmd : EntityCmdBase
    {
        [Key(1)]
        public int Count { get; set; }

        protected override VoidResult Execute(User user, UserPlanet planet, string unitId)
        {
            return planet.StartUnitProduction(EntityId, Count);
        }

        protected override VoidResult Validate(User user, UserPlanet planet)
        {
            var result = user.Planets.Planet.CanStartUnitProduction(EntityId, Count);
            if (result.Failure)
            {
                return VoidResult.CreateFailedValidation(result);
            }

            return ErrorCode.None;
        }

        /// <summary>
        /// Returns true if the base already counts the code as a warning, and otherwise only for
        /// Unit_NoFreeSlots.
        /// </summary>
        public override bool IsErrorCodeWarning(ErrorCode originalCode)
        {
            var originalCheck = base.IsErrorCodeWarning(originalCode);

            if (!originalCheck)
            {
                originalCheck = (originalCode == ErrorCode.Unit_NoFreeSlots);
            }
            return originalCheck;
        }
    }

}
