/*
 * Holds radar range per level copied from the last RadarInfo; GetRange throws before SetRadarInfo
 * has run, because the dictionary is null, and throws KeyNotFoundException for levels missing from
 * it.
 */
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using System.Collections.Generic;
using System.Linq;

namespace SA.Shared.Client.Context
{
	public class ClientRadarRangeProvider : IRadarRangeProvider
    {
        private IDictionary<int, int> _radarRangeByLevel;

        public void SetRadarInfo(RadarInfo radarInfo)
        {
            _radarRangeByLevel = radarInfo.RangeByLevel.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }

        public int GetRange(int level)
        {
            return _radarRangeByLevel[level];
        }
    }
}
