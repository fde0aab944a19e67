/*
 * Shows current and upcoming events as pooled EventSummaryView items in two table containers
 * inside one scroll view, and animates the selection of one item. Items are taken from the pool on
 * activation and when the view model reports a drastic change, and they go back to the pool on
 * deactivation. Each item's follow widget and drag scroll views join shared lists that the
 * selection animation and the drag toggling walk through. SelectedEvent marks one item as
 * selected, scrolls to it or back, and tweens every follow widget through one interpolator while
 * the other widgets fade. Clicks and expirations from the items are republished through
 * OnEventClicked and OnEventExpired.
 */
namespace UI.NScreens.EventsScreen
{
	using System;
	using System.Collections.Generic;
	using DG.Tweening;
	using QUATELOR.Common.BaseMVVM;
	using QUATELOR.Common.Pools;
	using QUATELOR.Widgets;
	using QUATELOR.Widgets.Tables;
	using Client;
	using UnityEngine;
	using Core;
	using Core.Utilities.Extensions;

	public class EventsListView : ViewBase<EventsListViewModel, EventsListViewParams>
	{
		#region  --Fields-----------------------------


		[SerializeField]
		private NTableWrapper _wrapperCurrentEventsWrapper;
		[SerializeField]
		private NTableWrapper _wrapperNextEventsWrapper;
		[SerializeField]
		private NTableWrapper _wrapperTop;
		[SerializeField]
		private NScrollView _scrollView;
		[SerializeField]
		private UIDragScrollView _dragScrollView;
		[SerializeField]
		private EventSummaryView _eventListItemPrefab;
		[SerializeField]
		private Transform _poolParent;
		[SerializeField]
		private UIWidget _selectedEventViewSpotPlaceholder;
		[SerializeField]
		private SizePositionAnimatedFollowWidgetComponent[] _headerFollowWidgets;
		[SerializeField]
		private UIButton _activeCompetitionsHelpButton;
        [SerializeField]
	    private GameObject _labelSoonSubtitle;


		public EventTrigger<EventSummaryView> OnEventClicked = new EventTrigger<EventSummaryView>();
		public EventTrigger OnEventExpired = new EventTrigger();

		/// <summary>
		/// Animation progress from 0 to 1; the selection tween reads it as its start value, and
		/// UpdateAnimation writes it.
		/// </summary>
		private float _interpolator;
		private List<EventSummaryView> _qualificationEventViews = new List<EventSummaryView>();
		private List<EventSummaryView> _currentEventViews = new List<EventSummaryView>();
		private List<EventSummaryView> _nextEventViews = new List<EventSummaryView>();
		private ViewPool<EventSummaryView> _poolEventViews = new ViewPool<EventSummaryView>();
		/// <summary>
		/// Length of the selection tween in seconds, and its easing.
		/// </summary>
		private float _selectionTime = .45f;
		private Ease _selectionEase = Ease.OutExpo;
		private bool _isEventSelected;
		private List<UIDragScrollView> _dragScrollViews = new List<UIDragScrollView>();
		private List<SizePositionAnimatedFollowWidgetComponent> _followWidgets = new List<SizePositionAnimatedFollowWidgetComponent>();

		/// <summary>
		/// The last selected item. It is kept when the selection is cleared, so that the deselect
		/// pass can still release that item's placeholder override and animate it back.
		/// </summary>
		private EventSummaryView _cachedTargetEventView;
		private Tween _selectionTween;

		private BoxCollider _dragScrollViewCollider;

		#endregion


		#region  --Properties-------------------------

		private Transform ContainerCurrentEvents { get { return this._wrapperCurrentEventsWrapper.ContainerTransform; } }
		private Transform ContainerNextEvents { get { return this._wrapperNextEventsWrapper.ContainerTransform; } }


		#endregion


		public void SelectedEvent(EventSummaryView view, bool immediately, bool restorePosition)
		{
			// All three lists are walked so that only the given view ends up selected; a null view
			// deselects every item.
			foreach (var qualificationEvent in _qualificationEventViews)
			{
				qualificationEvent.SetSelectionState(qualificationEvent == view, immediately);
			}
			foreach (var currentEvent in _currentEventViews)
			{
				currentEvent.SetSelectionState(currentEvent == view, immediately);
			}
			foreach (var nextEvent in _nextEventViews)
			{
				nextEvent.SetSelectionState(nextEvent == view, immediately);
			}


            this._isEventSelected = (view != null);
			if (this._isEventSelected)
			{
				this._cachedTargetEventView = view;
			}

			// Follow widget positions are captured before the scroll view moves and the
			// placeholder changes. They are written back just before Checkpoint, so each animation
			// starts from where the widget was on screen.
			var widgetsCount = this._followWidgets.Count;
			var widgetsPositions = new Vector3[widgetsCount];
			for (var i = 0; i < widgetsCount; i++)
			{
				widgetsPositions[i] = this._followWidgets[i].transform.position;
			}

			if (this._selectionTween != null)
			{
				// The running tween is killed without completing so that its updates cannot
				// overlap the new one.
				this._selectionTween.Kill(false);
				this._selectionTween = null;
			}
			// With no item ever selected there is nothing to animate, and the drag toggling at the
			// end is skipped as well.
			if (this._cachedTargetEventView == null)
				return;
			var followWidget = this._cachedTargetEventView.FollowWidget;
			followWidget.Widget.alpha = 1;

            if (this._isEventSelected)
            {
                // While an item is selected, panel restriction and the spring are off, and the
                // position is saved before centring on the item's placeholder with a (22, 0)
                // offset, so that deselecting can return to the saved position.
                this._scrollView.restrictWithinPanel = false;
                this._scrollView.DisableSpring();
                this._scrollView.SavePosition();
                this._scrollView.CenterOnWidget(followWidget.PlaceholderWidget, true, new Vector2(22, 0), false, UIWidget.Pivot.TopLeft, 8f);
            }
            else
            {
                this._scrollView.restrictWithinPanel = true;
                // On deselect, restorePosition returns to the saved scroll position; otherwise the
                // scroll view only re-reads its content.
                if (restorePosition)
                {
                    this._scrollView.RestorePosition(true, true);
                }
                else
                {
                    this._scrollView.OnContentRefreshed(null);
                }
                this._scrollView.panel.UpdateAnchors();
            }

		    if (this._isEventSelected)
			{
				// The selected item's follow widget is pointed at the fixed placeholder spot;
				// deselecting releases that override so the widget follows its own placeholder
				// again.
				followWidget.SetPlaceholderOverride(this._selectedEventViewSpotPlaceholder);
			}
			else
			{
				this._cachedTargetEventView.FollowWidget.ReleasePlaceholderOverride();
			}
			for (var i = 0; i < widgetsCount; i++)
			{
				var widget = this._followWidgets[i];
				widget.transform.position = widgetsPositions[i];
				widget.Checkpoint();
			}

			if (immediately)
			{
				// An immediate change jumps straight to the end state. Otherwise the animation
				// starts at 0 and the tween drives _interpolator to 1 over 0.45 s with OutExpo.
				UpdateAnimation(1f);
			}
			else
			{
				UpdateAnimation(0);
				this._selectionTween = DOTween.To(() => this._interpolator, UpdateAnimation, 1f, _selectionTime)
					.SetEase(_selectionEase);
			}

			// Dragging the list is switched off while an item is selected and switched back on
			// when the selection clears.
			this._dragScrollViewCollider.enabled = !this._isEventSelected;
			foreach (var dragScrollView in this._dragScrollViews)
			{
				dragScrollView.enabled = !this._isEventSelected;
			}
		}


		#region  --Lifecycle--------------------------

		protected override void OnInitialized()
		{
			// Header follow widgets are set up with their parent widget and stay in _followWidgets
			// for the view's whole lifetime, while item widgets are added and removed as items
			// come and go.
			foreach (var headerFollowWidget in this._headerFollowWidgets)
			{
				var parentWidget = headerFollowWidget.transform.parent.GetComponent<UIWidget>();
				headerFollowWidget.Setup(parentWidget);
				this._followWidgets.Add(headerFollowWidget);
			}
			this._dragScrollView.scrollView = this._scrollView;
			this._dragScrollViewCollider = this._dragScrollView.GetComponent<BoxCollider>();
			this._poolEventViews.Initialize(this._eventListItemPrefab, 0);
		}
		protected override void OnDeinitialized()
		{
			this._poolEventViews.Deinitialize();
		}


		protected override void OnActivated(bool instantly)
		{
			RefreshCurrentEvents();
			RefreshNextEvents();

			// Passing false puts the horizontal scroll back to the start instead of keeping the
			// old position.
			ContentRefreshed(false);
		}
		protected override void OnDeactivated(bool instantly)
		{
			// Deactivation returns every item to the pool and takes its widgets out of the shared
			// lists.
			ReleaseViews(ref this._currentEventViews);
			ReleaseViews(ref this._nextEventViews);
		}


		protected override void Subscribe()
		{
			ViewModel.OnEventsDrasticallyChanged.Subscribe(EventsDrasticallyChanged);

			this._activeCompetitionsHelpButton.onClick.AddIfNotPresent(ActiveCompetitionsHelpButtonClicked);
		}
		protected override void Unsubscribe()
		{
			ViewModel.OnEventsDrasticallyChanged.Del(EventsDrasticallyChanged);

			this._activeCompetitionsHelpButton.onClick.RemoveIfPresent(ActiveCompetitionsHelpButtonClicked);
		}


		private void RefreshCurrentEvents()
		{
			RefreshViews(ref this._currentEventViews, this.ContainerCurrentEvents, ViewModel.CurrentEventSummaryViewParams);
		}
		private void RefreshNextEvents()
		{
			RefreshViews(ref this._nextEventViews, this.ContainerNextEvents, ViewModel.NextEventSummaryViewParams);
		}


		/// <summary>
		/// Clears the old items first, then builds one pooled item per params entry in list order,
		/// numbering each with SetIndex. If a reused pooled object is the cached selected view, its
		/// selection state is reapplied at once.
		/// </summary>
		private void RefreshViews(ref List<EventSummaryView> views, Transform container, List<EventSummaryViewParams> summariesViewParams)
		{
			ReleaseViews(ref views);

			for (var i = 0; i < summariesViewParams.Count; i++)
			{
				var viewParams = summariesViewParams[i];
				viewParams.SetIndex(i);
				var view = this._poolEventViews.GetView(container);
				views.Add(view);
				view.Activate(viewParams, false);
				view.SetSelectionState(this._isEventSelected && this._cachedTargetEventView == view, true);
				view.OnEventClicked.Subscribe(EventClicked);
				view.OnExpired.Subscribe(EventExpired);
				this._followWidgets.Add(view.FollowWidget);


                // The subtitle is hidden when the user's league id equals 5 and shown for any
                // other league. It is left unchanged when there is no store or no user league, and
                // also when the list is empty, because this check runs inside the loop.
                if (GameClient.Instance.LeagueStore != null && GameClient.Instance.LeagueStore.UserLeagueParams != null)
                {
                    if (GameClient.Instance.LeagueStore.UserLeagueParams.Id == 5)
                    {
                        this._labelSoonSubtitle.SetActive(false);
                    }
                    else
                    {
                        this._labelSoonSubtitle.SetActive(true);
                    }
                }

                view.FollowWidget.Widget.alpha = 1f;

				foreach (var dragScrollView in view.DragScrollViews)
				{
					this._dragScrollViews.Add(dragScrollView);
				}
			}
		}
		/// <summary>
		/// Each item is unsubscribed and its widgets are removed from the shared lists before it
		/// goes back to the pool, so a reused object never carries stale handlers; the list is then
		/// emptied in place.
		/// </summary>
		private void ReleaseViews(ref List<EventSummaryView> views)
		{
			foreach (var view in views)
			{
				view.OnEventClicked.Del(EventClicked);
				view.OnExpired.Del(EventExpired);
				this._followWidgets.Remove(view.FollowWidget);
				foreach (var dragScrollView in view.DragScrollViews)
				{
					this._dragScrollViews.Remove(dragScrollView);
				}

				this._poolEventViews.ReleaseView(view);
			}
			views.Clear();
		}

		private void EventExpired()
		{
			OnEventExpired.Publish();
		}
		private void EventClicked(EventSummaryView eventSummaryView)
		{
			OnEventClicked.Publish(eventSummaryView);
		}


		/// <summary>
		/// Passing true saves the scroll position around the table refreshes and restores it
		/// afterwards. Passing false zeroes the scroll transform's x and the panel's clip offset x,
		/// so the list starts again at its first horizontal position.
		/// </summary>
		private void ContentRefreshed(bool tryToSavePosition)
		{
			if (tryToSavePosition)
			{
				this._scrollView.SavePosition();
			}
			this._wrapperCurrentEventsWrapper.RefreshWithTable();
			this._wrapperNextEventsWrapper.RefreshWithTable();
			this._wrapperTop.RefreshWithTable();

			if (tryToSavePosition)
			{
				this._scrollView.OnContentRefreshed(null);
				this._scrollView.RestorePosition(true, true);
			}
			else
			{
				var localPosition = this._scrollView.transform.localPosition;
				localPosition.x = 0f;
				this._scrollView.transform.localPosition = localPosition;

				var clipOffset = this._scrollView.panel.clipOffset;
                clipOffset.x = 0f;
				this._scrollView.panel.clipOffset = clipOffset;
				this._scrollView.OnContentRefreshed(null);
			}
		}

		private void ActiveCompetitionsHelpButtonClicked()
		{
			MainApplication.Instance.MainHelpShift.ShowFaqArticle("373");
		}

		private void EventsDrasticallyChanged()
		{
			RefreshCurrentEvents();
			RefreshNextEvents();

			ContentRefreshed(true);
		}

		/// <summary>
		/// Every follow widget moves by the same value, and each one except the target fades. While
		/// selecting, a value of 0.3 gives alpha 0.7; while deselecting, alpha equals the value.
		/// The target keeps the alpha of 1 set in SelectedEvent.
		/// </summary>
		private void UpdateAnimation(float value)
		{
			this._interpolator = value;
			foreach (var followWidget in this._followWidgets)
			{
				followWidget.UpdateAnimation(value);
				if (this._cachedTargetEventView != null && this._cachedTargetEventView.FollowWidget == followWidget)
					continue;
				followWidget.Widget.alpha = this._isEventSelected ? 1f - value : value;
			}
		}

		#endregion
	}
}
