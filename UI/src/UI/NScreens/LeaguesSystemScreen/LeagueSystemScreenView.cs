/*
 * Screen view for the league system. Two toggles choose between the player and corporation lists,
 * and mode changes in the view model flow back to the lists and toggles. Activation shows the list
 * for the league type in the parameters, syncs the toggles and requests the viewer's leagues.
 * Deactivation disposes both lists. _started stays false until the first LateUpdate, so toggle
 * callbacks cannot switch modes during startup. After that, each LateUpdate passes the visible
 * list's scroll value to the background.
 */
using Client.Monitors;
using Core;
using DG.Tweening;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Transferable;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.LeaguesSystem;
using UI.NScreens.LeagueSystemScreen;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens.LeaguesSystemScreen {
	public class LeagueSystemScreenView : ScreenViewBase<LeagueSystemScreenViewModel, LeagueSystemScreenParameters> {

		public void ShowUsersTab() {
			// Only the toggle that is now on switches the mode. Callbacks before the first
			// LateUpdate are ignored, so toggle changes made during activation do not feed back
			// into the view model.
			if (_playerLeaguesToggle.value && _started) {
				ViewModel.SwitchMode(LeagueType.Players);
			}  
		}

		public void ShowCorporationsTab() {
			if (_corporationLeaguesToggle.value && _started) {
				ViewModel.SwitchMode(LeagueType.Corporations);
			}
		}

		[SerializeField] LeagueSystemScreenViewStateController _viewController;
		[SerializeField] LeagueSystemList _userLeaguesList;
		[SerializeField] LeagueSystemList _corporationLeaguesList;

		[SerializeField] UIToggle _playerLeaguesToggle;
		[SerializeField] UIToggle _corporationLeaguesToggle;

		public void UpdateLeague(LeagueType type) {
			ViewModel.LoadMyLeagues();
		}

		public void ShowHelpshiftArticle() {
			MainApplication.Instance.MainHelpShift.ShowFaqArticle("1");
		}

		#region ViewModel

		bool _started;

		protected override void OnActivated(bool instantly) {
			base.OnActivated(instantly);

			_viewController.SwitchLists(ViewParams.LeagueType);
			UpdateTabButtons();

			ViewModel.LoadMyLeagues();
		}

		protected override void OnDeactivated(bool instantly) {
			base.OnDeactivated(instantly);

			_userLeaguesList.Dispose();
			_corporationLeaguesList.Dispose();
		}

		protected override void Subscribe() {
			base.Subscribe();
			ViewModel.ScreenModeChanged += UpdateScreenMode;

			ViewModel.UserLeagueUpdated += UpdateUserLeagues;
			ViewModel.CorporationLeagueUpdated += UpdateCorporationLeagues;
		}

		protected override void Unsubscribe() {
			base.Unsubscribe();
			ViewModel.ScreenModeChanged -= UpdateScreenMode;

			ViewModel.UserLeagueUpdated -= UpdateUserLeagues;
			ViewModel.CorporationLeagueUpdated -= UpdateCorporationLeagues;
		}

		void UpdateUserLeagues() {
		}

		void UpdateCorporationLeagues() {
		}

		void UpdateScreenMode() {
			// Before startup the toggles are synced by the first LateUpdate instead.
			if (_started) {
				UpdateTabButtons();
			}

			_viewController.SwitchLists(ViewParams.LeagueType);
		}
		
		void UpdateTabButtons() {
			_playerLeaguesToggle.Set(ViewParams.LeagueType == LeagueType.Players, true);
			_corporationLeaguesToggle.Set(ViewParams.LeagueType == LeagueType.Corporations, true);
		}

		void Awake() {
			_started = false;
		}

		void LateUpdate() {
			if (!_started) {
				_started = true;
				UpdateTabButtons();
			}

			// The list is chosen from the current parameters, so the background follows whichever
			// list is visible.
			var list = ViewParams.LeagueType == LeagueType.Players ? _userLeaguesList : _corporationLeaguesList;
			var scrollValue = list.GetScrollValue();
			_viewController.SetScrollValue(scrollValue);
		}
		#endregion
	}
}
