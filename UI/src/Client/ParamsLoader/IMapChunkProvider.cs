/*
 * Reads one MapChunk, using a PlanetId as the chunk id.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;

namespace Client.ParamsLoader
{
    public interface IMapChunkProvider
    {
        MapChunk ReadChunk(PlanetId chunkId);
    }
}
