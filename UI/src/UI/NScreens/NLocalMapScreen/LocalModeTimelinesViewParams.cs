/*
 * Holds what a building's timelines view needs: the building id, its specialization and the pool
 * labels come from. The adapter fills a reused instance created through the parameterless
 * constructor.
 */
using SA.Shared.Logic.Parameters.GameParameters;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.NLocalMapScreen
{
    public class LocalModeTimelinesViewParams : ViewParamsBase 
    {
        public string BuildingId;
        public BuildingParams.SpecializationType Specialization;

        public LocalModeTimelineViewsPool Pool;

        public LocalModeTimelinesViewParams(
            string buildingId,
            BuildingParams.SpecializationType specialization,
            LocalModeTimelineViewsPool pool)
        {
            BuildingId = buildingId;
            Specialization = specialization;
            Pool = pool;
        }

        public LocalModeTimelinesViewParams()
        {
        }
    }
}
