/*
 * Supplies the league system screen with the viewer's player and corporation league levels.
 * LoadMyLeagues clears both loaded flags and asks the provider for both entities. The provider is
 * created on activation and disposed on deactivation. Each callback maps a positive league id to a
 * LeagueLevel and anything else to null, then sets its flag and raises its event. SwitchMode
 * writes the league type into the screen parameters, so the current-league properties follow it.
 */
using System;
using Client.Monitors;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.LeaguesSystem;

namespace UI.NScreens.LeaguesSystemScreen {
	public class LeagueSystemScreenViewModel : ViewModelBase<LeagueSystemScreenParameters, GameEventsMonitor> {
		public event Action ScreenModeChanged = () => { };

		public event Action UserLeagueUpdated = () => { };
		public event Action CorporationLeagueUpdated = () => { };

		public LeagueLevel? UserLeagueLevel { get; private set; }
		public LeagueLevel? CorporationLeagueLevel { get; private set; }

		public LeagueLevel? CurrentLeagueLevel =>
			ViewParams.LeagueType == LeagueType.Players ? UserLeagueLevel : CorporationLeagueLevel;

		public bool CurrentLeagueLoaded => ViewParams.LeagueType == LeagueType.Players
			? _userLeagueLoaded
			: _corporationLeagueLoaded;

		public void SwitchMode(LeagueType type) {
			ViewParams.LeagueType = type;
			ScreenModeChanged();
		}

		public void LoadMyLeagues() {
			// The provider exists only between activation and deactivation, so loading is skipped
			// otherwise.
			if (!IsActive) return;

			_userLeagueLoaded = false;
			_corporationLeagueLoaded = false;
			_entityProvider.LoadUser(OnLeagueUserLoaded);
			_entityProvider.LoadCorporation(OnLeagueCorporationLoaded);
		}

		protected override void OnActivated() {
			base.OnActivated();
			_entityProvider = new LeagueEntityProvider();
		}

		protected override void OnDeactivated() {
			base.OnDeactivated();
			_entityProvider.Dispose();
			_entityProvider = null;
		}

		LeagueEntityProvider _entityProvider;
		bool _userLeagueLoaded;
		bool _corporationLeagueLoaded;

		void OnLeagueUserLoaded(LeagueUser user) {
			// For example, LeagueId 3 casts to the LeagueLevel with value 3. An id of 0 or a null
			// entity leaves the level null.
			if (user != null && user.LeagueId > 0) {
				UserLeagueLevel = (LeagueLevel) user.LeagueId;
			}
			else {
				UserLeagueLevel = null;
			}

			_userLeagueLoaded = true;
			UserLeagueUpdated();
		}

		void OnLeagueCorporationLoaded(LeagueCorporation corporation) {
			if (corporation != null && corporation.LeagueId > 0) {
				CorporationLeagueLevel = (LeagueLevel) corporation.LeagueId;
			}
			else {
				CorporationLeagueLevel = null;
			}

			_corporationLeagueLoaded = true;
			CorporationLeagueUpdated();
		}
	}
}
