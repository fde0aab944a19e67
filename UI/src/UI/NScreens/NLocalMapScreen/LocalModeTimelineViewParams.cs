/*
 * Carries the timeline info for one label; the parameterless constructor leaves Info null until it
 * is assigned.
 */
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.NLocalMapScreen
{
    public class LocalModeTimelineViewParams : ViewParamsBase
    {
        public BuildingUIHelper.SpecializationTimelineInfo Info;

        public LocalModeTimelineViewParams(BuildingUIHelper.SpecializationTimelineInfo info)
        {
            Info = info;
        }

        public LocalModeTimelineViewParams()
        {
        }
    }
}
