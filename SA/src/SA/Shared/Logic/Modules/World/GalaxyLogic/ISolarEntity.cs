/*
 * Exposes an entity's SolarId, typed as PlanetId.
 */
namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public interface ISolarEntity
    {
        PlanetId SolarId { get; }
    }
}
