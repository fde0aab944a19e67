using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable;
using UI.NScreens.NMccScreen.Model;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;
using QUATELOR.Common.BaseMVVM;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NScreens.NMccScreen.Widgets
{
    /// <summary>
    /// Tracks one flight shown in the details panel and tells the view when its status, values or
    /// identity change, or when the panel should close. The view calls UpdateValues every frame,
    /// which advances the refresh scheduler, updates the details and detects the end of the flight.
    /// Details are built either from the player's own fleet flight or from a public info record of
    /// another flight. Public records are refreshed from the scheduler's loaded list of foreign
    /// flights, matched back by id and home planet. Activation must come before UpdateValues, since
    /// it creates the scheduler and the details.
    /// </summary>
    public class FlightDetailsViewModel
        : ViewModelBase<ViewParams<IFlight>, FlightsEventsMonitor>
    {
        /// <summary>
        /// Events start with empty handlers so Invoke needs no null check.
        /// </summary>
        public event Action FlightStatusUpdated = () => { };

        public event Action FlightValuesUpdated = () => { };

        public event Action FlightFinished = () => { };

        public event Action<IFlight> FlightReinited = f => { };

        /// <summary>
        /// The number of seconds a public flight may stay reported as finished, while a refresh is
        /// awaited, before the panel closes.
        /// </summary>
        private const float FlightFinishTimeout = 2.0f;

        private bool _flightFinishPending;

        private float _flightFinishTime;

        /// <summary>
        /// Set once the finish is raised or the model deactivates. OnForeignFlightsLoaded ignores
        /// any results that arrive after that.
        /// </summary>
        private bool _flightFinished;

        private IFlightDetails _flightDetails;

        private FlightStatusType _prevStatus;

        private FlightRefreshScheduler _refreshScheduler;

        public PlanetId TargetPlanetId { get { return _flightDetails.TargetPlanetId; } }

        public GalaxyEntity HomePlanet { get; private set; }

        public Resources CargoResources { get { return _flightDetails.CargoResources; } }

        public decimal CargoCapacity { get { return _flightDetails.CargoCapacity; } }

        public long FleetPower { get { return _flightDetails.FleetPower; } }

        public double FleetSpeed { get { return 0.09; } }

        public List<UnitInfo> FleetUnits { get { return _flightDetails.Units; } }

        public List<IBoostInfo> Buffs { get { return _flightDetails.Buffs; } }

        public bool IsRallyFlight { get { return false; } }
        
        public int TargetLabelLocaleIndex { get; private set; }

        public Color TargetLabelColor { get; private set; }
        public Color TargetLabelBackgroundColor { get; private set; }

        private bool IsFlightFinished { get { return _flightDetails.FlightFinished; } }

        public void UpdateValues()
        {
            // Once the flight is over, FlightFinished is raised and the frame skips the scheduler
            // and detail updates.
            if (NeedFinishFlight())
            {
                _flightFinished = true;
                FlightFinished.Invoke();
                return;
            }
            _refreshScheduler.Update();
            UpdateFlightDetails();
            FlightValuesUpdated.Invoke();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            _flightFinished = false;
            _refreshScheduler = new FlightRefreshScheduler();
            _refreshScheduler.ForeignFlightsLoaded += OnForeignFlightsLoaded;
            HomePlanet = GameClient.Instance.User.Galaxy.GetEntity(ViewParams.Value.HomePlanetId);
            CreateDetails(ViewParams.Value);
            // The owner kind is cast to an int and used as the locale index of the target label.
            var flightOwner = Client.Helpers.FlightHelper.GetFlightOwner(ViewParams.Value);

            TargetLabelLocaleIndex = (int)flightOwner;

            // Troop-stationing flights get the reinforce colors for the target label, and every
            // other mission gets the normal ones.
            if (ViewParams.Value.Mission == FlightMissionType.StationTroops)
            {
                TargetLabelColor = QUATELOR.Common.Helpers.NConstants.NColoursHelper.TargetLabelReinforceColor;
                TargetLabelBackgroundColor = QUATELOR.Common.Helpers.NConstants.NColoursHelper.TargetLabelBackgroundReinforceColor;
            }
            else
            {
                TargetLabelColor = QUATELOR.Common.Helpers.NConstants.NColoursHelper.TargetLabelNormalColor;
                TargetLabelBackgroundColor = QUATELOR.Common.Helpers.NConstants.NColoursHelper.TargetLabelBackgroundNormalColor;
            }
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            _refreshScheduler.ForeignFlightsLoaded -= OnForeignFlightsLoaded;
            // Marks the flight finished so foreign-flight results that arrive after deactivation
            // are ignored.
            _flightFinished = true;
            DisposeDetails();
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            Model.OnForeignFlighsChanged += RequestRefreshFlight;
            Model.OnReconnectPerformed += OnReconnectPerformed;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            Model.OnForeignFlighsChanged -= RequestRefreshFlight;
            Model.OnReconnectPerformed -= OnReconnectPerformed;
        }

        private void OnReconnectPerformed()
        {
            FlightFinished.Invoke();
        }

        private void RequestRefreshFlight()
        {
            _refreshScheduler.RequestRefresh();
        }

        private bool NeedFinishFlight()
        {
            if (IsFlightFinished)
            {
                // An own fleet flight ends at once, with no grace period.
                if (_flightDetails is FleetFlightDetails)
                {
                    return true;
                }

                // For a public flight, the first finished frame starts a 2 second wait and asks
                // for fresh data. For example, a wait begun at Time.time 10.0 ends at 12.0, so a
                // call at 12.1 returns true if the flight still looks finished.
                if (!_flightFinishPending)
                {
                    _flightFinishPending = true;
                    _flightFinishTime = Time.time + FlightFinishTimeout;
                    RequestRefreshFlight();
                }
                else if (Time.time > _flightFinishTime)
                {
                    return true;
                }
            }

            return false;
        }

        private void OnForeignFlightsLoaded(FlightPublicInfo[] foreignFlights)
        {
            if(_flightFinished)
            {
                return;
            }

            var flightInfo = foreignFlights.FirstOrDefault(IsSameFlight);

            // Finding the flight still active cancels any pending finish and rebuilds the details
            // from the new record.
            if (flightInfo != null)
            {
                if (_flightFinishPending)
                {
                    _flightFinishPending = false;
                    _flightFinishTime = 0.0f;
                }
                CreateDetails(flightInfo);

                FlightReinited.Invoke(flightInfo);

                FlightStatusUpdated.Invoke();
                FlightValuesUpdated.Invoke();
            }
            else if (_flightFinishPending)
            {
                RequestRefreshFlight();
            }
        }


        private bool IsSameFlight(FlightPublicInfo info)
        {
            // A record matches only if it has the same id and home planet and the flight is still
            // active.
            var sameFlight = info.Id == _flightDetails.Id && Client.Helpers.FlightHelper.IsFlightActive(info);
            var sameHomeId = info.HomePlanetId == _flightDetails.HomePlanetId;
            return sameFlight && sameHomeId;
        }

        private void CreateDetails(IFlight flight)
        {
            // The old details are released first so their BoostsChanged handler does not stay
            // attached.
            DisposeDetails();
            var fleetFlight = flight as FleetFlight;
            var flightInfo = flight as FlightPublicInfo;
            if (fleetFlight != null)
            {
                _flightDetails = new FleetFlightDetails(fleetFlight);
            }
            else if (flightInfo != null)
            {
                _flightDetails = new FlightPublicInfoDetails(flightInfo);
            }
            // Any change in boosts triggers a new foreign-flight refresh.
            _flightDetails.BoostsChanged += RequestRefreshFlight;
        }

        private void DisposeDetails()
        {
            if (_flightDetails != null)
            {
                _flightDetails.BoostsChanged -= RequestRefreshFlight;
                _flightDetails = null;
            }
        }

        private void UpdateFlightDetails()
        {
            _flightDetails.Update();
            // FlightStatusUpdated fires only when the status changes between frames, not every
            // frame.
            if (_prevStatus != _flightDetails.Status)
            {
                FlightStatusUpdated.Invoke();
            }

            _prevStatus = _flightDetails.Status;
        }
    }
}
