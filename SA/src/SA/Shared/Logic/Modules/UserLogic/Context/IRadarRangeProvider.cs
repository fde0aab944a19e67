/*
 * Takes RadarInfo and maps a level number to a range.
 */
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Context {
    public interface IRadarRangeProvider {
        void SetRadarInfo(RadarInfo radarInfo);
        int GetRange(int level);
    }
}
