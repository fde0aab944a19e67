/*
 * Exposes the shown unit's id from its parameters, and a display name looked up from that id on
 * each read.
 */
using Client.Monitors;
using QUATELOR.Common.BaseMVVM;
using UI.Helpers;

namespace UI.NSubScreens.NUnitInfoSubScreen
{
    public class SSVModelUnitInfo : ViewModelBase<SSParamsUnitInfo, GameEventsMonitor>
    {
        public string UnitId
        {
            get { return ViewParams.UnitParams.Id; }
        }

        public string UnitName
        {
            get { return CommonUIHelpers.GetUnitName(UnitId); }
        }
    }
}
