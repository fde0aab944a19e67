/*
 * Holds the selected event as a notifying value. SetSelectedEvent assigns it, and
 * EventsListViewModel subscribes to its Changed event, which passes the old and the new value.
 */
namespace UI.NScreens.EventsScreen
{
	using QUATELOR.Common.BaseMVVM;
	using EventModelSource = Client.Wrappers.ClientEventsStore.EventModelSource;


	public class EventsListViewParams : ViewParamsBase
	{
        public readonly NotifyObject<EventModelSource> SelectedEventModelSource = new NotifyObject<EventModelSource>();

		public void SetSelectedEvent(EventModelSource selectedEventModelSource)
		{
			this.SelectedEventModelSource.Value = selectedEventModelSource;
		}
	}
}
