/*
 * Holds the league system view's state. SwitchMode sets the active league type and raises
 * ScreenModeChanged. The viewer's own player and corporation league levels may be null and change
 * without an event.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.ShipyardScreen.States;

namespace UI.NScreens {
	public class LeagueSystemViewModel : ViewModelBase<ViewParams<LeagueType>> {
		public event Action ScreenModeChanged = () => { };

		public LeagueType CurrentLeagueType { get; private set; }

		public LeagueLevel? MyUsersLevel { get; private set; }
		public LeagueLevel? MyCorpsLevel { get; private set; }

		public void SwitchMode(LeagueType type) {
			CurrentLeagueType = type;
			ScreenModeChanged();
		}

		public void SetMyUsersLevel(LeagueLevel? myUsersLevel) {
			MyUsersLevel = myUsersLevel;
		}

		public void SetMyCorpsLevel(LeagueLevel? myCorpsLevel) {
			MyCorpsLevel = myCorpsLevel;
		}
	}
}
