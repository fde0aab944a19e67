/*
 * Parameters for opening the screen: the planet, which tab to show (flights by default), and
 * header settings fixed in the constructor. Comparison with other parameters looks only at the
 * planet.
 */
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using UI.NStandalones.Header;
using UI.NStandalones;

namespace UI.NScreens.NMccScreen
{
    public class NMccScreenParameters : AbstractScreenParameters
    {
        public UserPlanet UserPlanet;
        public bool IsFlightsTab;

        public NMccScreenParameters(UserPlanet userPlanet, bool isFlightsTab = true)
        {
            IsFlightsTab = isFlightsTab;
            UserPlanet = userPlanet;
            HeaderParameters = new HeaderStandaloneWidgetParams(false, true, HeaderStandaloneWidget.BackBtnState.Icon, HeaderStandaloneWidget.ResourcePanelState.Normal, HeaderStandaloneWidget.HomeButtonState.Normal);
        }

        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            // Throws if the other parameters are of another type. Parameters that differ only in
            // tab compare as equal.
            bool theSame = ((NMccScreenParameters)screenParameters).UserPlanet == UserPlanet;
            return theSame ? ScreenParametersCompareResult.I_AM_EQUAL : ScreenParametersCompareResult.I_AM_TOTALLY_DIFFERENT;
        }
    }
}
