using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Researches the next level of a technology at once for premium currency: a running research
    /// is finished, otherwise a new one is bought outright. EntityId is the technology id.
    /// </summary>
    [MessagePackObject]
    public sealed class InstantResearchCmd : EntityCmdBase
    {
        public InstantResearchCmd()
        {
        }

        protected override VoidResult Execute(User user, UserPlanet planet, string techId)
        {
            return user.Technologies.InstantResearch(techId);
        }

        protected override VoidResult Validate(User user, UserPlanet planet)
        {
            return user.Technologies.ValidateInstantResearch(EntityId);
        }
    }
}
