using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Builds the next level of a building at once for premium currency: a running construction is
    /// finished, otherwise a new one is bought outright. EntityId is the building id.
    /// </summary>
    [MessagePackObject]
    public sealed class InstantBuildingCmd : EntityCmdBase
    {
        public InstantBuildingCmd()
        {
        }

        protected override VoidResult Execute(User user, UserPlanet planet, string buildingId)
        {
            return planet.BuildingsModule.InstantBuild(buildingId);
        }

        protected override VoidResult Validate(User user, UserPlanet planet)
        {
            var res = planet.BuildingsModule.CanBuildInstantly(EntityId);
            if (res.Success)
                return res;

            return VoidResult.CreateFailedValidation(res);
        }
    }
}
