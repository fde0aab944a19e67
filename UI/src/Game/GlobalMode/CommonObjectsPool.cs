/*
 * Holds shared pools of reusable lists for map, battle and solar queries, accessed through
 * MainApplication.Instance.Pool or a provider's Pool. Each pool is built from a factory that makes
 * an empty list, a null second argument, and a delegate that empties a list. Callers Pop a list,
 * fill and read it, then Push it back.
 */
using System.Collections.Generic;
using Client.UserGalaxy.QuadTree;
using Client.Wrappers.Battles;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;

namespace Game.GlobalMode
{
    public class CommonObjectsPool
    {
        /// <summary>
        /// The same construction pattern is repeated for each element type below.
        /// </summary>
        public SharedPool<List<PlanetId>> PlanetIdListPool = new SharedPool<List<PlanetId>>(
            ()=>new List<PlanetId>(),
            null,
            item => item.Clear()
            );

        public SharedPool<List<MapQuadNode>> MapNodesListPool = new SharedPool<List<MapQuadNode>>(
            () => new List<MapQuadNode>(),
            null,
            item => item.Clear()
        );

        public SharedPool<List<SolarInfo>> SolarsInfosListPool = new SharedPool<List<SolarInfo>>(
            ()=>new List<SolarInfo>(),
            null,
            item=>item.Clear()
        );

        public SharedPool<List<GalaxyEntity>> GalaxyEntityListPool = new SharedPool<List<GalaxyEntity>>(
            () => new List<GalaxyEntity>(),
            null,
            item => item.Clear()
        );

        /// <summary>
        /// FlightsBattlesProvider uses this pool to copy the store's battles before adding visuals.
        /// </summary>
        public SharedPool<List<BattleEntity>> BattleEntityListPool = new SharedPool<List<BattleEntity>>(
            () => new List<BattleEntity>(),
            null,
            item => item.Clear()
        );
    }
}
