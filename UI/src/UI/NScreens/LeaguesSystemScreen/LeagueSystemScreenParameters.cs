/*
 * Screen parameters that carry the chosen league type, a scroll offset, and optional player and
 * corporation league levels. Comparison reports any two parameter sets as equal.
 */
using QUATELOR.Screens;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens.LeaguesSystemScreen {

	public class LeagueSystemScreenParameters : AbstractScreenParameters {
		public LeagueSystemScreenParameters(LeagueType leagueType, LeagueLevel? usersLevel, LeagueLevel? corpsLevel) {
			LeagueType = leagueType;
			UsersLevel = usersLevel;
			CorpsLevel = corpsLevel;
		}

		/// <summary>
		/// Settable because the screen view model switches modes by writing this value.
		/// </summary>
		public LeagueType LeagueType { set; get; }
		public float ScrollOffset { set; get; }
		public LeagueLevel? UsersLevel { get; private set; }
		public LeagueLevel? CorpsLevel { get; private set; }

		protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters) {
			return ScreenParametersCompareResult.I_AM_EQUAL;
		}
	}
}
