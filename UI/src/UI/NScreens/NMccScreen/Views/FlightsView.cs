/*
 * Scrolling list of flights, drawn through a wrap content that reuses item objects. While active,
 * Update asks the view model to refresh its flights every frame. When the model reports
 * FlightsChanged, the view resizes the wrap content to the flight count and centres it again on
 * the item that was nearest the centre, or shows the empty-list placeholder. If the object is
 * inactive at that moment, the rebuild is deferred to LateUpdate through a flag. Clicks on items
 * are passed outward through ShowDetailsClicked and ReturnFlightClicked.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent;
using UI.NScreens.NMccScreen.Widgets;
using UI.NScreens.ShipyardScreen.States;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Views
{
    public class FlightsView : ViewBase<FlightsViewModel, ViewParams<int>>
    {
        public event Action<IFlight> ShowDetailsClicked = flight => { };
        public event Action<Flight> ReturnFlightClicked = flight => { };

        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private NWrapContent _wrapContent;
        [SerializeField] private UIWidget _noFlightsContent;

        /// <summary>
        /// Set when the flights change while the object is inactive; LateUpdate clears it and does
        /// the rebuild.
        /// </summary>
        private bool _needUpdateContent = false;


        protected override void OnInitialized()
        {
            base.OnInitialized();

            _wrapContent.Init();
        }

        /// <summary>
        /// Activation redraws at once instead of waiting for the next FlightsChanged.
        /// </summary>
        protected override void OnActivated(bool instantly)
        {
            UpdateView();
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            _wrapContent.onInitializeItem += OnItemInitialize;
            ViewModel.FlightsChanged += UpdateView;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            _wrapContent.onInitializeItem -= OnItemInitialize;
            ViewModel.FlightsChanged -= UpdateView;
        }

        private void Update()
        {
            if (IsActive)
            {
                ViewModel.UpdateCurrentFlights();
            }
        }

        private void UpdateView()
        {
            if (ViewModel.HasFlights)
            {
                UpdateContentOnEnable();
            }
            else if (_wrapContent.MaxIndex != -1)
            {
                _wrapContent.MaxIndex = -1;
            }

            ToggleNoFlightsContent(!ViewModel.HasFlights);
        }

        private void UpdateContentOnEnable()
        {
            if (gameObject.activeInHierarchy)
            {
                UpdateWrapContent();
            }
            else
            {
                _needUpdateContent = true;
            }
        }

        private void UpdateWrapContent()
        {
            var indexAndOffset = _wrapContent.GetIndexAndOffsetOfClosestToCenterElement();

            // Clamps to the new last item. Example: centred on index 5 when the list shrinks to 4
            // flights, the view centres on index 3.
            int centeredIndex = Mathf.Min(ViewModel.Flights.Count - 1, indexAndOffset.Index);
            float offset = 0f;

            // If we need to restore an offset,
            // it's necessary to rebuild a content.
            if (indexAndOffset.Index < ViewModel.Flights.Count - 1)
            {
                // also check for indexAndOffset.Index < ViewModel.Flights.Count - 1,
                // because there could have been a case when we were on the last item with some offset (0.5f)
                // and we needed to remove one flight from them (so we got indexAndOffset.Index == ViewModel.Flights.Count - 1)
                // but we saved some not zero offset too.
                offset = indexAndOffset.Offset;
            }

            // A count of 0 gives -1, and the CenterOn guard below then skips centring. This can
            // happen when a deferred rebuild runs after the list has emptied.
            _wrapContent.MaxIndex = ViewModel.Flights.Count - 1;
            _scrollView.OnContentRefreshed();

            // Rebuild was only when max index was changed
            // so we don't need to rebuild it again - just restore last centered position.
            if (_wrapContent.maxIndex >= 0)
            {
                _wrapContent.CenterOn(centeredIndex, true, offset);
            }

        }

        private void OnItemInitialize(GameObject go, int wrapindex, int realindex)
        {
            // The wrap content can ask for indexes outside the flight list; those are left
            // untouched.
            if (realindex < 0 || realindex > ViewModel.Flights.Count - 1)
                return;

            FlightItemV2 item = go.GetComponent<FlightItemV2>();

            if (!item.IsInitialized)
            {
                item.Initialize();
            }
            // A reused item is deactivated before being activated with the flight for its new
            // index.
            if (item.IsActive)
            {
                item.Deactivate(false);
            }

            item.Activate(new ViewParams<IFlight>(ViewModel.Flights[realindex]));


            // Removing before adding keeps reuse from stacking handlers. These lines pass the
            // current value of this view's events, so an item reaches the handlers that were
            // attached when the item was last set up.
            item.ReturnFlightClicked -= ReturnFlightClicked;
            item.ShowDetailsClicked -= ShowDetailsClicked;

            item.ReturnFlightClicked += ReturnFlightClicked;
            item.ShowDetailsClicked += ShowDetailsClicked;
        }

        private void ToggleNoFlightsContent(bool show)
        {
            _noFlightsContent.gameObject.SetActive(show);
        }

        /// <summary>
        /// Unity calls LateUpdate only while the object is active and enabled, so a deferred
        /// rebuild waits until the view is shown.
        /// </summary>
        private void LateUpdate()
        {
            if (_needUpdateContent)
            {
                _needUpdateContent = false;
                UpdateWrapContent();
            }
        }
    }
}
