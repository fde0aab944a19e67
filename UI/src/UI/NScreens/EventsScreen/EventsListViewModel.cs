/*
 * Builds summary params for the current and the upcoming events in the model's events store, and
 * keeps them in two sorted public lists that EventsListView reads. The params objects are
 * recycled: each rebuild clears the old ones into a queue, and the queue is drained before any new
 * object is created. A drastic change from the model rebuilds the lists first and only then
 * republishes OnEventsDrasticallyChanged, so subscribers read the new lists.
 */
namespace UI.NScreens.EventsScreen
{
	using System.Collections.Generic;
	using QUATELOR.Common.BaseMVVM;
	using Client.Monitors;
	using EventModelSource = Client.Wrappers.ClientEventsStore.EventModelSource;

	public class EventsListViewModel : ViewModelBase<EventsListViewParams, EventsEventsMonitor>
	{
		#region  --Fields-----------------------------


		public EventTrigger OnEventsDrasticallyChanged = new EventTrigger();
		public List<EventSummaryViewParams> CurrentEventSummaryViewParams = new List<EventSummaryViewParams>();
		public List<EventSummaryViewParams> NextEventSummaryViewParams = new List<EventSummaryViewParams>();
		/// <summary>
		/// Cleared params objects wait here to be reused by GetEventSummaryParams.
		/// </summary>
		private Queue<EventSummaryViewParams> _poolEventSummaryViewParams = new Queue<EventSummaryViewParams>();

		#endregion


		#region  --Lifecycle--------------------------


		protected override void OnActivated()
		{
			RefreshEventsFromStore();
		}
		protected override void Subscribe()
		{
			Model.OnEventsDrasticallyChanged.Subscribe(EventsDrasticallyChanged);
            ViewParams.SelectedEventModelSource.Changed += SelectedEventChanged;
		}
		protected override void Unsubscribe()
		{
			Model.OnEventsDrasticallyChanged.Del(EventsDrasticallyChanged);
			ViewParams.SelectedEventModelSource.Changed -= SelectedEventChanged;
		}


		private void SelectedEventChanged(EventModelSource oldSelectedEvent, EventModelSource newSelectedEvent)
		{
		}
		private void EventsDrasticallyChanged()
		{
			RefreshEventsFromStore();

			OnEventsDrasticallyChanged.Publish();
		}


		private void RefreshEventsFromStore()
		{
			ReleaseEventSummaryParams();
			// Filling
			var order = 0;
			var store = Model.EventsStore;
			foreach (var currentEvent in store.CurrentEvents)
			{
				this.CurrentEventSummaryViewParams.Add(GetEventSummaryParams(currentEvent));
				order++;
			}
			foreach (var nextEvent in store.NextEvents)
			{
				this.NextEventSummaryViewParams.Add(GetEventSummaryParams(nextEvent));
				order++;
			}
			// Each list is sorted after filling, so the store's order does not decide the display
			// order.
			this.CurrentEventSummaryViewParams.Sort(CustomCompare);
			this.NextEventSummaryViewParams.Sort(CustomCompare);
			return;
		}
		private EventSummaryViewParams GetEventSummaryParams(EventModelSource eventModelSource)
		{
			// A queued object is reused when one is available, and a new one is created only when
			// the queue is empty.
			var contentParams = this._poolEventSummaryViewParams.Count > 0
				? this._poolEventSummaryViewParams.Dequeue()
				: new EventSummaryViewParams();

			contentParams.Setup(eventModelSource);
			return contentParams;
		}
		private void ReleaseEventSummaryParams()
		{
			ReleaseEventSummaryParams(CurrentEventSummaryViewParams);
			ReleaseEventSummaryParams(NextEventSummaryViewParams);
		}
		private void ReleaseEventSummaryParams(List<EventSummaryViewParams> list)
		{
			foreach (var eventSummaryViewParams in list)
			{
				// Each entry is cleared before it is queued, so a reused object keeps nothing from
				// its previous event until Setup runs again.
				eventSummaryViewParams.Clear();
				this._poolEventSummaryViewParams.Enqueue(eventSummaryViewParams);
			}
			list.Clear();
		}


		private int CustomCompare(EventSummaryViewParams aParams, EventSummaryViewParams bParams)
		{
			var aE = aParams.EventModelSource;
			var bE = bParams.EventModelSource;
			// The key is chosen by a's IsCurrent flag. A current event is compared by its end
			// time, so one starting at 10 with duration 5 (ends 15) comes before one starting at
			// 12 with duration 5 (ends 17). Otherwise events are compared by start time.
			return aE.IsCurrent ? (aE.StartTime + aE.Duration).CompareTo(bE.StartTime + bE.Duration) : aE.StartTime.CompareTo(bE.StartTime);
		}

		#endregion
	}
}
