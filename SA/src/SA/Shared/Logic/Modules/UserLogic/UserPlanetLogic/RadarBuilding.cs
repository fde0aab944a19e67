/*
 * A radar on a hosting planet whose range is looked up from a provider by level; IsInRange
 * compares the distance to a target planet against that range, and the hosting planet can be
 * changed later.
 */
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic
{
    public class RadarBuilding
    {
        private PlanetId _hostingPlanet;
        private readonly IRadarRangeProvider _radarRangeProvider;

        public RadarBuilding(PlanetId hostingPlanet, IRadarRangeProvider radarRangeProvider)
        {
            _hostingPlanet = hostingPlanet;
            _radarRangeProvider = radarRangeProvider;
        }

        public int Level { get; private set; }
        public int Range { get; private set; }

        /// <summary>
        /// Range is recomputed from the provider on each call, so the two values stay in step.
        /// </summary>
        public void SetLevel(int level)
        {
            Range = _radarRangeProvider.GetRange(level);
            Level = level;
        }

        public void SetPlanetId(PlanetId id)
        {
            _hostingPlanet = id;
        }

        /// <summary>
        /// The limit is inclusive: with range 5, a planet at distance 5.0 is in range. Before any
        /// SetLevel call Range is 0, so only a target at distance 0 counts.
        /// </summary>
        public bool IsInRange(PlanetId target)
        {
            double distance = target.GetDistanceTo(_hostingPlanet);
            return distance <= Range;
        }
    }
}
