/*
 * Coordinates the events list and the info panel for the selected event. SelectEvent works as a
 * toggle: clicking the selected summary again deselects it, and clicking another summary while one
 * is selected does nothing. A selection goes to the view model, the list animates it, and the info
 * view is shown with the view model's info params. Back first clears a selection and only then
 * leaves the screen. A drastic change shows a popup and deactivates and reactivates the whole
 * view.
 */
namespace UI.NScreens.EventsScreen
{
	using QUATELOR;
	using QUATELOR.Common.BaseMVVM;
	using QUATELOR.Localization;
	using UI.NScreens.LeagueScreen.Model;
	using Core;
	using Core.Utilities;
	using UnityEngine;

	public class EventsScreenView : ScreenViewBase<EventsScreenViewModel, EventsScreenViewParams>
	{
		#region  --Fields-----------------------------


		[SerializeField]
		private EventsListView _eventsListView;
		[SerializeField]
		private EventInfoView _eventInfoView;


		/// <summary>
		/// Created in OnInitialized and dropped in OnDeinitialized; EventsScreen reads it as its
		/// back action.
		/// </summary>
		public EventDelegate BackDelegate;


		private EventSummaryView _selectedSummaryView;

		#endregion


		#region  --Lifecycle--------------------------

		protected override void OnActivated(bool instantly)
		{
			this._eventsListView.Activate(ViewModel.EventsListViewParams, true);

			// Each activation starts with nothing selected and the info panel hidden.
			SelectEvent(null, true, false);
			this._eventInfoView.Deactivate(true);
		}
		protected override void OnDeactivated(bool instantly)
		{
			this._eventsListView.Deactivate(true);
			this._eventInfoView.Deactivate(true);
		}
		protected override void OnInitialized()
		{
			this.BackDelegate = new EventDelegate(OnBackClicked);
			this._eventsListView.Initialize();
			this._eventInfoView.Initialize();
		}
		protected override void OnDeinitialized()
		{
			this.BackDelegate = null;
			this._eventsListView.Deinitialize();
			this._eventInfoView.Deinitialize();
		}

		protected override void Subscribe()
		{
			ViewModel.OnEventsDrasticallyChanged.Subscribe(EventsDrasticallyChanged);
			this._eventsListView.OnEventClicked.Subscribe(EventClicked);
			this._eventsListView.OnEventExpired.Subscribe(EventExpired);
			this._eventInfoView.OnChangeToRatingsButtonClicked.Subscribe(OnSwitchEventInfoClicked);

			if (this._selectedSummaryView != null)
			{
				this._selectedSummaryView.OnSwitchInfoClicked.Del(OnSwitchEventInfoClicked);
				this._selectedSummaryView.OnEventLeagueSelected.Del(OnEventLeagueSelected);
			}
		}
		protected override void Unsubscribe()
		{
			ViewModel.OnEventsDrasticallyChanged.Del(EventsDrasticallyChanged);
			this._eventsListView.OnEventClicked.Del(EventClicked);
			this._eventsListView.OnEventExpired.Del(EventExpired);
			this._eventInfoView.OnChangeToRatingsButtonClicked.Del(OnSwitchEventInfoClicked);

			if (this._selectedSummaryView != null)
			{
				this._selectedSummaryView.OnSwitchInfoClicked.Del(OnSwitchEventInfoClicked);
				this._selectedSummaryView.OnEventLeagueSelected.Del(OnEventLeagueSelected);
			}
		}


		private void SelectEvent(EventSummaryView eventSummary, bool immediately, bool restoreScrollViewPosition)
		{
			// While a summary is selected, any other non-null summary is ignored. Only null or the
			// same summary gets past this point, and it detaches the old handlers.
			if (this._selectedSummaryView != null)
			{
				if (eventSummary != this._selectedSummaryView && eventSummary != null)
					return;
				this._selectedSummaryView.OnSwitchInfoClicked.Del(OnSwitchEventInfoClicked);
				this._selectedSummaryView.OnEventLeagueSelected.Del(OnEventLeagueSelected);
			}

			// Choosing the selected summary again, or passing null, clears the selection;
			// otherwise the new summary becomes selected.
			this._selectedSummaryView = this._selectedSummaryView == eventSummary ? null : eventSummary;

			if (this._selectedSummaryView != null)
			{
				this._selectedSummaryView.OnSwitchInfoClicked.Subscribe(OnSwitchEventInfoClicked);
				this._selectedSummaryView.OnEventLeagueSelected.Subscribe(OnEventLeagueSelected);
			}
			
			var hasSeleCtedEvent = this._selectedSummaryView != null;
			// The view model is given the selected event, or null, before the info view is
			// activated with its EventInfoViewParams.
			ViewModel.SelectEvent(hasSeleCtedEvent ? this._selectedSummaryView.EventModelSource : null);
			
			this._eventsListView.SelectedEvent(this._selectedSummaryView, immediately, restoreScrollViewPosition);

			if (hasSeleCtedEvent)
			{
				this._eventInfoView.Activate(ViewModel.EventInfoViewParams, immediately);
				// The summary is told which info state the panel is in, so the two stay in step.
				this._selectedSummaryView.SetShownInfo(this._eventInfoView.ActiveState);
			}
			else
			{
				this._eventInfoView.Deactivate(immediately);
			}
		}

		private void EventExpired()
		{
		    ViewModel.RefreshEvents();
		}

		private void OnEventLeagueSelected(LeagueLevel leagueLevel)
		{
			this._eventInfoView.SelectLeague(leagueLevel);
		}

		private void OnSwitchEventInfoClicked()
		{
			// Only a current event can switch its info panel; for other events the click does
			// nothing.
			if (!ViewModel.IsCurrent)
				return;
			var state = this._eventInfoView.ToggleState(false);
			this._selectedSummaryView.SetShownInfo(state);
		}

		private void EventClicked(EventSummaryView eventSummary)
		{
		    SelectEvent(eventSummary, false, true);
		}

		private void EventsDrasticallyChanged()
		{
			MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(QUATELOR.Localization.NLocaleSystem.GetString("events_notification_reloaded"));

            // A full deactivate and reactivate rebuilds the list and clears any selection.
            Deactivate(true);
            Activate(ViewParams, true);
		}

		private void OnBackClicked()
		{
			if (this._selectedSummaryView != null)
			{
				// Back with a selection open only closes the selection and restores the scroll
				// position.
				SelectEvent(null, false, true);
				return;
			}
			QUATELORSystem.Instance.Back();
		}

		#endregion
	}
}
