using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Finishes the running production of a unit at once for premium currency. EntityId is the
    /// unit id.
    /// </summary>
    [MessagePackObject]
    public sealed class InstantFleetCmd : EntityCmdBase
    {
        public InstantFleetCmd()
        {
        }

        protected override VoidResult Execute(User user, UserPlanet planet, string unitId)
        {
            return planet.UnitProductionBuildings.CompleteUnitProduction(unitId);
        }

        protected override VoidResult Validate(User user, UserPlanet planet)
        {
            return planet.UnitProductionBuildings.ValidateInstantUnitProduction(EntityId);
        }
    }
}
