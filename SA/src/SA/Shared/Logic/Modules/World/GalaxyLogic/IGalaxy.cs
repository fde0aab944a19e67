/*
 * Galaxy lookups by PlanetId: get an entity, check that it exists, or get its flights notifier.
 */
namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public interface IGalaxy
    {
        GalaxyEntity GetEntity(PlanetId id);

        bool EntityExists(PlanetId id);

        IGalaxyFlightsNotifier GetNotifier(PlanetId id);
    }
}
