using System;
using UI.NScreens.NMccScreen.Model;
using QUATELOR.Widgets;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable;
using UI.Helpers;
using UI.NScreens.ShipyardScreen.States;
using UI.NWidgets.V2;
using UnityEngine;
using Client.Helpers;

namespace UI.NScreens.NMccScreen.Widgets
{
    /// <summary>
    /// View of the flight details panel, which draws the data of FlightDetailsViewModel and closes
    /// itself through FlightDetailsClosed. While the view is active, Update calls the view model's
    /// UpdateValues each frame, and its events come back here. Value changes refresh cargo, power
    /// and speed. Status changes refresh the ships list and the flight item. A reinit swaps the
    /// flight item to the new record, and a finished flight closes the panel. While active, the
    /// header's back button is routed to the same close path.
    /// </summary>
    public class FlightDetailsWidget : ViewBase<FlightDetailsViewModel, ViewParams<IFlight>>
    {
        /// <summary>
        /// Starts with an empty handler so Invoke needs no null check.
        /// </summary>
        public event Action FlightDetailsClosed = () => { };

        [SerializeField]
        private FlightItemV2 _flightItem;

        [SerializeField]
        private NWidgetPowerVolume _fleetPower;

        [SerializeField]
        private UILabel _fleetSpeedLabel;

        [SerializeField]
        private FleetCargoWidget _cargoWidget;

        [SerializeField]
        private FlightBoostsWidget _flightBoosts;

        [SerializeField]
        private FlightFleetWidget _flightFleet;

        [SerializeField]
        private GameObject _fleetFlightDetails;

        [SerializeField]
        private GameObject _rallyFlightDetails;

        [SerializeField]
        private RallyFleetList _rallyFleetList;

        [SerializeField]
        private QUATELOR.Common.NAnimation.Animated.AnimatedLocaleIdSwitch _targetLabelLocale;

        [SerializeField]
        private UILabel _targetLabel;

        [SerializeField]
        private UISprite _targetLabelSprite;

        /// <summary>
        /// The flight the flight item currently shows, replaced when the view model reinits the
        /// flight.
        /// </summary>
        private IFlight _currentFlight;

        #region UI Methods

        public void OnMapClick()
        {
            UI.Helpers.ShowUIScreen.ShowPlanetSystemScreen(ViewModel.TargetPlanetId);
            // Hides particles and the tooltip because the panel is being left for the planet
            // system screen.
            HideFx();
        }

        public void Reactivate()
        {
            // There is nothing to reactivate before a first activation.
            if (ViewParams == null)
            {
                return;
            }

            // The params are copied before deactivation, then the view runs its activation again
            // with the same flight.
            var viewParams = new ViewParams<IFlight>(ViewParams.Value);
            if (IsActive)
            {
                Deactivate(false);
            }

            Activate(viewParams, false);
        }

        #endregion

        protected override void OnInitialized()
        {
            base.OnInitialized();
            _flightItem.Initialize();
        }

        protected override void OnActivated(bool instantly)
        {
            QUATELOR.QUATELORSystem.Instance.HeaderWidget.BackDelegate = new EventDelegate(BackToFleetsList);

            _currentFlight = ViewParams.Value;
            // Only one of the two detail layouts is visible. The rally branch fills the rally
            // list, and the other branch fills the flight item, boosts and ships.
            _fleetFlightDetails.SetActive(!ViewModel.IsRallyFlight);
            _rallyFlightDetails.SetActive(ViewModel.IsRallyFlight);

            if (ViewModel.IsRallyFlight)
            {
                _rallyFleetList.Setup(ViewModel.FleetUnits, ViewModel.FleetPower, ViewModel.HomePlanet);
            }
            else
            {
                _flightItem.Activate(new ViewParams<IFlight>(ViewParams.Value), false);
                _flightBoosts.Setup(ViewModel.Buffs);
                UpdateShipsList();
            }
            // Label text, color and background come from values the view model computed on
            // activation.
            _targetLabelLocale.CurrentLocaleIndex = ViewModel.TargetLabelLocaleIndex;
            _targetLabel.color = ViewModel.TargetLabelColor;
            _targetLabelSprite.color = ViewModel.TargetLabelBackgroundColor;
        }

        protected override void OnDeactivated(bool instantly)
        {
            HideFx();
            _flightItem.Deactivate(false);
            // Clears the back button routing so it no longer points at this panel. OnDisable does
            // the same when the object is disabled.
            QUATELOR.QUATELORSystem.Instance.HeaderWidget.BackDelegate = null;
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            _flightItem.ReturnFlightClicked += OnReturnFlightClicked;
            ViewModel.FlightStatusUpdated += OnFlightStatusUpdated;
            ViewModel.FlightValuesUpdated += FlightValuesUpdated;
            ViewModel.FlightFinished += BackToFleetsList;
            ViewModel.FlightReinited += OnFlightReinited;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            _flightItem.ReturnFlightClicked -= OnReturnFlightClicked;
            ViewModel.FlightStatusUpdated -= OnFlightStatusUpdated;
            ViewModel.FlightValuesUpdated -= FlightValuesUpdated;
            ViewModel.FlightFinished -= BackToFleetsList;
            ViewModel.FlightReinited -= OnFlightReinited;
        }
        
        private void OnFlightReinited(IFlight flight)
        {
            UpdateFlightItem(flight);
        }

        private void UpdateFlightItem(IFlight flight)
        {
            // The flight item is deactivated first so that activating it with new params rebuilds
            // it.
            if (_flightItem.IsActive)
            {
                _flightItem.Deactivate(false);
            }

            _currentFlight = flight;
            _flightItem.Activate(new ViewParams<IFlight>(flight), false);
            // Boosts are read again because the new details may carry different buffs.
            _flightBoosts.Setup(ViewModel.Buffs);
        }

        private void FlightValuesUpdated()
        {
            _cargoWidget.UpdateCargo(ViewModel.CargoResources, ViewModel.CargoCapacity);
            _fleetPower.SetupLongValue(ViewModel.FleetPower);
            _fleetSpeedLabel.text = FlightHelper.FormatSpeed(ViewModel.FleetSpeed);
        }

        private void OnFlightStatusUpdated()
        {
            UpdateShipsList();
            // _currentFlight is the latest flight, including a reinited one.
            UpdateFlightItem(_currentFlight);
        }

        private void OnReturnFlightClicked(SA.Shared.Logic.Modules.UserLogic.Flights.Flight flight)
        {
            FlightHelper.ReturnFlightClickedHandler(flight);
        }

        private void BackToFleetsList()
        {
            HideFx();
            // Raised alike for the header back button, a finished flight and a reconnect.
            FlightDetailsClosed.Invoke();
        }

        private void UpdateShipsList()
        {
            _flightFleet.Setup(ViewModel.FleetUnits);
        }

        private void HideFx()
        {
            _flightBoosts.HideFx();
            // Also closes any open tooltip, such as one shown by a boost slot.
            Assets.Scripts.UI.Helpers.StandaloneWidgetHelper.HideTooltip();
        }

        private void Update()
        {
            // Values are polled only while the view is active, and the view model also detects the
            // end of the flight here.
            if (IsActive)
            {
                ViewModel.UpdateValues();
            }
        }

        private void OnDisable()
        {
            QUATELOR.QUATELORSystem.Instance.HeaderWidget.BackDelegate = null;
        }
    }
}
