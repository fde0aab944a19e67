using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using System.Collections.Generic;
using System.Linq;

namespace UI.NScreens
{
    public class CombinedMissionListParams : ViewParamsBase
    {
        public bool SeparateInFlightItems { get; set; }
    }

    public class FakeCombinedMissionListParams : CombinedMissionListParams
    {
        public List<RallyListItemParams> ItemParams { get; set; }
    }

    public class CombinedMissionListViewModel : ViewModelBase<CombinedMissionListParams>
    {
        public bool HasItems => true;
        public bool HasInFlightItems => (ViewParams as FakeCombinedMissionListParams)?.ItemParams.Any(i => ((FakeRallyListItemParams)i).MissionState == JointMissionState.InFlight) == true;
        public bool SeparateInFlightItems => ViewParams.SeparateInFlightItems && HasInFlightItems;
    }
}
