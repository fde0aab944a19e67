/*
 * Drives the events screen. When activated, it asks the events store for fresh events. It tracks
 * the selected event, pushes that selection into the list and info child parameters, and relays
 * the monitor's drastic-change notice to the view. Refresh requests are limited by a flag that is
 * set on each request and cleared when the monitor reports the events loaded.
 */
using System;
using Client.Monitors;
using Client.Wrappers;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.EventsScreen
{
    public class EventsScreenViewModel : ViewModelBase<EventsScreenViewParams, EventsEventsMonitor>
    {
        /// <summary>
        /// This is true between a store refresh request and the next EventsLoaded notice; while it
        /// is set, RefreshEvents does nothing.
        /// </summary>
        private bool _refreshInProgress;

        public EventTrigger OnEventsDrasticallyChanged = new EventTrigger();

        public ClientEventsStore.EventModelSource SelectedEvent { get; private set; }
        public bool IsCurrent => SelectedEvent != null && SelectedEvent.IsCurrent;

        public EventsListViewParams EventsListViewParams => ViewParams.EventsListViewParams;
        public EventInfoViewParams EventInfoViewParams => ViewParams.EventInfoViewParams;

        public void SelectEvent(ClientEventsStore.EventModelSource eventModelSource)
        {
            // Detach from the previous event first, so its deactivation no longer reaches this
            // view model.
            if (SelectedEvent != null)
            {
                SelectedEvent.OnDeactivated -= SelectedEventDeactivated;
            }

            SelectedEvent = eventModelSource;
            if (SelectedEvent != null)
            {
                // The info panel is pointed at the new event and reset to its default state and
                // ratings before the deactivation handler is attached.
                EventInfoViewParams.Activate(eventModelSource);

                EventInfoViewParams.Setup(EventInfoViewParams.State.Default, EventRatingsViewParams.RatingsShown.Default);

                SelectedEvent.OnDeactivated += SelectedEventDeactivated;
            }

            // The list is told about every selection, including null.
            EventsListViewParams.SetSelectedEvent(eventModelSource);
        }

        public void RefreshEvents()
        {
            if (_refreshInProgress)
            {
                return;
            }

            _refreshInProgress = true;
            Model.EventsStore.RefreshEvents();
        }

        protected override void OnActivated()
        {
            // Cleared so that a request left pending from an earlier activation cannot block this
            // one.
            _refreshInProgress = false;
            RefreshEvents();

            Model.LeagueStore.RefreshCorporation();
        }

        protected override void Subscribe()
        {
            Model.OnEventsDrasticallyChanged.Subscribe(EventsDrasticallyChanged);
            Model.OnEventsLoaded.Subscribe(EventsLoaded);
        }

        protected override void Unsubscribe()
        {
            Model.OnEventsDrasticallyChanged.Del(EventsDrasticallyChanged);
            Model.OnEventsLoaded.Del(EventsLoaded);
        }

        private void EventsLoaded()
        {
            _refreshInProgress = false;
        }

        private void EventsDrasticallyChanged()
        {
            OnEventsDrasticallyChanged.Publish();
        }

        private void SelectedEventDeactivated(ClientEventsStore.EventModelSource selectedEvent)
        {
            // This only detaches the handler; the selection itself is kept.
            SelectedEvent.OnDeactivated -= SelectedEventDeactivated;
        }
    }
}
