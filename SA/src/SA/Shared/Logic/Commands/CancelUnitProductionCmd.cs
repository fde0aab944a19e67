/*
 * Cancels a unit production order on a planet: the check goes through
 * UserPlanet.CanCancelUnitProduction and the cancellation through the planet's production
 * buildings.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class CancelUnitProductionCmd : EntityCmdBase
    {
        public CancelUnitProductionCmd()
        {
        }

        #region Overrides of ExecutableBaseCommand<string>

        /// <summary>
        /// Returns the production buildings' result unchanged, so their errors reach the caller as
        /// execution failures.
        /// </summary>
        protected override VoidResult Execute(User user, UserPlanet planet, string entityId)
        {
            var error = planet.UnitProductionBuildings.CancelUnitProduction(entityId);
            return error;
        }

        /// <summary>
        /// Failed checks keep their error code but are turned into validation failures.
        /// </summary>
        protected override VoidResult Validate(User user, UserPlanet planet)
        {
            var error = planet.CanCancelUnitProduction(EntityId);
            if (error.Success)
                return error;
            return VoidResult.CreateFailedValidation(error.ErrorCode);
        }

        #endregion
    }
}
