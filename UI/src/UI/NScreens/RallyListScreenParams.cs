/*
 * Carries the joint mission type that the rally list screen opens with.
 */
using QUATELOR.Screens;

namespace UI.NScreens
{
    public class RallyListScreenParams : AbstractScreenParameters
    {
        public JointMissionType MissionType { get; }
        
        public RallyListScreenParams(JointMissionType missionType)
        {
            MissionType = missionType;
        }
        
        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            // Reports any other parameters as equal, whatever their mission type.
            return ScreenParametersCompareResult.I_AM_EQUAL;
        }
    }
}
