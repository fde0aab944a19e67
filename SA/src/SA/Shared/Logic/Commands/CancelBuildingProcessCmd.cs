/*
 * Cancels a building construction on a planet, the building being EntityId from EntityCmdBase.
 * Only the planet-specific Validate and Execute overloads are overridden here.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class CancelBuildingProcessCmd : EntityCmdBase
    {
        public CancelBuildingProcessCmd()
        {
        }

        #region Overrides of LocalFirstCommand<string>

        /// <summary>
        /// Any error from CanCancelConstruction is rewrapped as a validation failure with the same
        /// code; a success result is returned as is.
        /// </summary>
        protected override VoidResult Validate(User user, UserPlanet planet)
        {
            var res = planet.BuildingsModule.CanCancelConstruction(EntityId);
            if (res.Success)
                return res;
            return VoidResult.CreateFailedValidation(res.ErrorCode);
        }

        /// <summary>
        /// Delegates to the planet's buildings module and returns its result unchanged.
        /// </summary>
        protected override VoidResult Execute(User user, UserPlanet planet, string buildingId)
        {
            return planet.BuildingsModule.CancelConstruction(EntityId);
        }

        #endregion
    }
}
