/*
 * Starts research of the technology whose id is EntityId. Validation checks against the user's
 * home planet through ValidateStartResearch and wraps a failure as a validation failure. Execution
 * calls StartResearch and returns its failure unchanged, or None on success.
 */
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using MessagePack;

namespace SA.Shared.Logic.Commands
{

    [MessagePackObject]
    public sealed class StartResearchCmd : EntityCmdBase
    {
        protected override VoidResult Execute(User user, UserPlanet planet, string techId)
        {
            var result = user.Technologies.StartResearch(EntityId);
            if (result.Failure)
            {
                return result;
            }

            return ErrorCode.None;
        }

        protected override VoidResult Validate(User user, UserPlanet planet)
        {
            // The check is made against user.Planets.Planet rather than the planet argument.
            var resultResearchedTech = user.Technologies.ValidateStartResearch(user.Planets.Planet, EntityId);
            if (resultResearchedTech.Failure)
            {
                return VoidResult.CreateFailedValidation(resultResearchedTech);
            }

            return ErrorCode.None;
        }
    }

}
