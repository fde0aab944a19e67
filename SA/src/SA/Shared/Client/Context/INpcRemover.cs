/*
 * Declares two calls on an NPC station identified by PlanetId: remove it, or mark it destroyed.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Client.Context
{
    public interface INpcRemover
    {
        void RemoveNpcStation(PlanetId id);
        void MarkNpcDestroyed(PlanetId id);
    }
}
