/*
 * An embedded league system view that holds the player and corporation lists and a state
 * controller. Setting a level only marks that list for rebuild. The rebuild happens in
 * OnScreenModeChanged, just for the current type's list, using the stored level and the render
 * pool given earlier. Selections from either list are passed on as one LeagueSelected event.
 * Activation creates the background, and UpdateScrollValue, when called from outside, passes the
 * visible list's scroll to it.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.LeagueSystemScreen;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens.LeaguesSystemScreen {
	public class LeagueSystemView : ViewBase<LeagueSystemViewModel, ViewParams<LeagueType>> {

		public event Action<LeagueType, LeagueLevel> LeagueSelected = (type, level) => { };

		[SerializeField] LeagueSystemList _userLeaguesList;
		[SerializeField] LeagueSystemList _corporationLeaguesList;
		[SerializeField] LeagueSystemScreenViewStateController _viewController;

		LeagueRenderObjectsPool _renderPool;

		bool _usersListInited;
		bool _corpsListInited;

		/// <summary>
		/// The new level takes effect only at the next mode switch, because that is where the list
		/// is rebuilt.
		/// </summary>
		public void SetUsersLevel(LeagueLevel? myUsersLevel) {
			_usersListInited = false;
			ViewModel.SetMyUsersLevel(myUsersLevel);
		}

		public void SetCorpsLevel(LeagueLevel? myCorpsLevel) {
			_corpsListInited = false;
			ViewModel.SetMyCorpsLevel(myCorpsLevel);
		}

		public void SwitchLeagueType(LeagueType type) {
			ViewModel.SwitchMode(type);
		}

		/// <summary>
		/// Must be set before the first mode switch, since list Setup receives the pool then.
		/// </summary>
		public void SetRenderPool(LeagueRenderObjectsPool renderPool) {
			_renderPool = renderPool;
		}

		public void UpdateScrollValue() {
			var list = ViewModel.CurrentLeagueType == LeagueType.Players ? _userLeaguesList : _corporationLeaguesList;
			var scrollValue = list.GetScrollValue();
			_viewController.SetScrollValue(scrollValue);
		}

		/// <summary>
		/// Destroys only the background; the lists are disposed on deactivation.
		/// </summary>
		public void Dispose() {
			_viewController.Dispose();
		}


		protected override void OnActivated(bool instantly) {
			base.OnActivated(instantly);

			_viewController.CreateBackground();
		}

		protected override void OnDeactivated(bool instantly) {
			base.OnDeactivated(instantly);

			_userLeaguesList.Dispose();
			_corporationLeaguesList.Dispose();
		}

		protected override void Subscribe() {
			base.Subscribe();
			ViewModel.ScreenModeChanged += OnScreenModeChanged;

			_userLeaguesList.LeagueSelected += OnLeagueSelected;
			_corporationLeaguesList.LeagueSelected += OnLeagueSelected;
		}

		protected override void Unsubscribe() {
			base.Unsubscribe();
			ViewModel.ScreenModeChanged -= OnScreenModeChanged;

			_userLeaguesList.LeagueSelected -= OnLeagueSelected;
			_corporationLeaguesList.LeagueSelected -= OnLeagueSelected;
		}

		void OnScreenModeChanged() {
			// For example, after SetUsersLevel, switching to Players builds the user list once.
			// Later switches reuse it until the level is set again.
			if (ViewModel.CurrentLeagueType == LeagueType.Players && !_usersListInited) {
				_userLeaguesList.Setup(LeagueType.Players, ViewModel.MyUsersLevel, _renderPool);
				_usersListInited = true;
			}

			if (ViewModel.CurrentLeagueType == LeagueType.Corporations && !_corpsListInited) {
				_corporationLeaguesList.Setup(LeagueType.Corporations, ViewModel.MyCorpsLevel, _renderPool);
				_corpsListInited = true;
			}

			_viewController.SwitchLists(ViewModel.CurrentLeagueType);
		}

		void OnLeagueSelected(LeagueType leagueType, LeagueLevel leagueLevel) {
			LeagueSelected(leagueType, leagueLevel);
		}
	}
}
