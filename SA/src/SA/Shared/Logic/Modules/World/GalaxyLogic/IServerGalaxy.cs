/*
 * Server-side galaxy that can also list the entities within a short distance of an origin
 * PlanetId.
 */
using System.Collections.Generic;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public interface IServerGalaxy : IGalaxy
    {
        IEnumerable<GalaxyEntity> GetAdjacentEntities(PlanetId originPoint, short distance);
    }
}
