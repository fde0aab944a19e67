/*
 * Declares a cache for galaxy data: a last-update time, planets held as an array of ids with an
 * array of dynamic infos, and NPC infos, plus a manifest update and a full clear.
 */
using System;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace SA.Shared.Client
{
    public interface IGalaxyCacheAccessor
    {
        DateTime ReadLastUpdateTime();
        void CacheLastUpdateTime(DateTime updateTime);
        /// <summary>
        /// Fills two out arrays that match the two arrays CachePlanets takes.
        /// </summary>
        void ReadPlanets(out PlanetId[] outIds, out PlanetInfoDynamic[] outInfos);
        void ReadNPCs(out NpcInfo[] outInfos);
        void CachePlanets(PlanetId[] ids, PlanetInfoDynamic[] infos);
        void CacheNPCs(NpcInfo[] infos);
        void UpdateCacheManifest();
        void ClearCache();
    }
}
