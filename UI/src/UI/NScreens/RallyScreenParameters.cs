/*
 * Carries the planet a rally targets into the rally screen. The mode is fixed to Rally, and the
 * selected list starts on the ally side but can be changed afterwards.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using QUATELOR.Screens;

namespace UI.NScreens
{
    public class RallyScreenParameters : AbstractScreenParameters
    {
        public RallyScreenParameters(GalaxyPlanet rallyTarget)
        {
            Target = rallyTarget;
            Mode = JointMissionType.Rally;
            SelectedList = RallyScreenSide.Ally;
        }

        public GalaxyPlanet Target { get; private set; }
        public JointMissionType Mode { get; private set; }
        public RallyScreenSide SelectedList { get; set; }

        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            // Every comparison reports equal, whatever target the other parameters hold.
            return ScreenParametersCompareResult.I_AM_EQUAL;
        }
    }
}
