/*
 * Screen with two tabs, a fleet view and a flight list, plus a flight details panel opened from
 * the list. When returning from another screen with the details panel still visible, activation
 * only resumes that panel; otherwise it initialises the views once, sets the toggles from the
 * parameters and shows the chosen tab. Each tab change deactivates the views that should be hidden
 * and moves the view-state controller into the matching state with a 0.5 s OutExpo transition.
 * Clicks in the list open details or pass a return request to FlightHelper, and closing details
 * goes back to the flight list. Hiding the screen deactivates the list and the details panel.
 */
using UI.NScreens.NMccScreen.Views;
using UI.NScreens.NMccScreen.Widgets;
using UI.NScreens.ShipyardScreen.States;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using UI.NScreens.NMccScreen.Model;
using UnityEngine;

namespace UI.NScreens.NMccScreen
{
    public class NMccScreen : QUATELORScreen, IFunctionOwner, IScreenRouteOwner
    {
        [SerializeField] private FleetView _fleetView;
        [SerializeField] private FlightsView _flightsView;
        [SerializeField] private UIToggle _toggleFleet;
        [SerializeField] private UIToggle _toggleFlights;
        [SerializeField] private FlightDetailsWidget _flightDetails;
        [SerializeField] private ViewStateControllerMccScreen _stateController;

        /// <summary>
        /// Set once by InitIfNotYet, so event handlers are attached only once for the life of the
        /// screen.
        /// </summary>
        private bool _inited = false;

        /// <summary>
        /// Only the toggle that has become on acts, so the one switched off in the same change does
        /// nothing.
        /// </summary>
        public void OnToggleFleet()
        {
            if (_toggleFleet.value)
            {
                ShowFleetTab();
            }
        }

        public void OnToggleFlights()
        {
            if (_toggleFlights.value)
            {
                ShowFlightsTab();
            }
        }

        public override ScreenType ScreenType { get { return ScreenType.Mcc; } }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            bool returnFromSubscreen = parameters.ShowType == ShowType.BackFromSubscreen ||
                                       parameters.ShowType == ShowType.BackFromScreen;

            // Back navigation with the details panel closed falls through to the full setup below.
            if (returnFromSubscreen && _flightDetails.gameObject.activeSelf)
            {
                _flightDetails.Reactivate();
            }
            else
            {
                InitIfNotYet();

                // Throws if the screen was opened with parameters of another type.
                NMccScreenParameters mccParams = (NMccScreenParameters)parameters;

                var showFights = mccParams.IsFlightsTab;

                _toggleFlights.value = showFights;
                _toggleFleet.value = !showFights;

                // Hides the details panel outright here, on top of the Deactivate calls made by
                // the tab methods.
                _flightDetails.gameObject.SetActive(false);

                // The fleet view is refreshed on every full activation, whichever tab is shown.
                _fleetView.ShowFor();
                if (showFights)
                {
                    ShowFlightsTab();
                }
                else
                {
                    ShowFleetTab();
                }
            }
        }

        protected override void ScreenHideStarted()
        {
            base.ScreenHideStarted();

            _flightsView.Deactivate();
            _flightDetails.Deactivate();
        }

        /// <summary>
        /// A view that is still active is deactivated first, so Activate always starts from an
        /// inactive view. Afterwards the screen always lands on the flight list, even if the fleet
        /// tab was showing.
        /// </summary>
        protected void PostSoftReconnect()
        {
            if (_flightsView.IsActive)
            {
                _flightsView.Deactivate();
            }

            ShowFlightsTab();
        }

        private void InitIfNotYet()
        {
            if (_inited)
                return;

            _fleetView.Init();

            // Handlers are attached before Initialize is called.
            _flightsView.ShowDetailsClicked += OnShowDetails;
            _flightsView.ReturnFlightClicked += OnReturnFlight;
            _flightsView.Initialize();

            _flightDetails.FlightDetailsClosed += OnFlightDetailsClosed;
            _flightDetails.Initialize();

            _inited = true;
        }

        private void OnFlightDetailsClosed()
        {
            ShowFlightsTab();
        }

        private void ShowFleetTab()
        {
            _flightsView.Deactivate();
            _flightDetails.Deactivate();
            SwitchState(VSM_States.VSM_MccScreen_Manager.Fleet);
        }

        private void ShowFlightsTab()
        {
            _flightsView.Activate();
            _flightDetails.Deactivate();
            SwitchState(VSM_States.VSM_MccScreen_Manager.Flights);
        }

        /// <summary>
        /// Replaces the list with the details panel for the clicked flight.
        /// </summary>
        private void OnShowDetails(IFlight flight)
        {

            _flightsView.Deactivate();
            _flightDetails.Activate(new ViewParams<IFlight>(flight));
            SwitchState(VSM_States.VSM_MccScreen_Manager.FlightDetails);
        }

        private void OnReturnFlight(SA.Shared.Logic.Modules.UserLogic.Flights.Flight flight)
        {
            Client.Helpers.FlightHelper.ReturnFlightClickedHandler(flight);
        }

        /// <summary>
        /// The manager and state are passed to the controller by their enum names.
        /// </summary>
        private void SwitchState(VSM_States.VSM_MccScreen_Manager state)
        {
            _stateController.SwitchIntoState(VSM_States.Managers.VSM_MccScreen_Manager.ToString(),
                                             state.ToString(),
                                             0.5f,
                                             DG.Tweening.Ease.OutExpo);
        }
    }

}
