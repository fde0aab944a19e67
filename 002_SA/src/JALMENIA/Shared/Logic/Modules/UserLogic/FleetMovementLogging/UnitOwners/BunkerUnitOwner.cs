using JALMENIA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using JALMENIA.Shared.Logic.Modules.World.GalaxyLogic;

namespace JALMENIA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners
{
    /// <summary>
    /// Owner for units held in a player's bunker on a given planet.
    /// </summary>
    public sealed class BunkerUnitOwner : IUnitOwner
    {
        public int UserId { get; set; }
        public PlanetId PlanetId { get; set; }
    }
}
