/*
 * Cancels the ongoing research of the technology given as the entity id, working through the
 * user's Technologies module rather than the planet.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class CancelResearchCmd : EntityCmdBase
    {
        public CancelResearchCmd()
        {
        }

        #region Overrides of LocalFirstCommand<string>

        /// <summary>
        /// A non-None code from CancelResearch becomes a failed result; otherwise an empty success
        /// is returned.
        /// </summary>
        protected override VoidResult Execute(User user, UserPlanet planet, string techId)
        {
            var res = user.Technologies.CancelResearch(techId);
            if (res != ErrorCode.None)
                return VoidResult.CreateFailed(res);

            return VoidResult.CreateSuccess(null);
        }

        protected override VoidResult Validate(User user, UserPlanet planet)
        {
            // ErrorCode.None converts straight to a success result; any other code becomes a
            // validation failure.
            var res = user.Technologies.CanCancelResearch(EntityId);
            if (res == ErrorCode.None)
                return res;

            return VoidResult.CreateFailedValidation(res);
        }

        #endregion
    }
}
