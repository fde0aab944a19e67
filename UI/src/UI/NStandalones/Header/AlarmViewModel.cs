/*
 * Tracks the nearest foreign attack flight that is still heading to its target and exposes the
 * time left until it ends. Refreshes are requested through a FlightRefreshScheduler on activation,
 * on model changes and after reconnects, and the scheduler is advanced on each timelines tick.
 * Loaded flight lists are reduced to one flight, and OnStateChanged is raised only when that
 * flight changes.
 */
using System;
using System.Linq;
using SA.Common;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Utilities;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NMccScreen.Model;

namespace UI.NStandalones.Header
{
    public class AlarmViewModel : ViewModelBase<AlarmViewParams, FlightsEventsMonitor>
    {
        private const float ForeignFlightsRefreshInterval = 1f;

        public event Action OnStateChanged;

        /// <summary>
        /// Zero when there is no flight, when it is no longer heading to its target, or when its
        /// end time has passed; otherwise the end time minus the shared clock's now.
        /// </summary>
        public TimeSpan RemainingTime
        {
            get
            {
                if (ClosestFlight == null || ClosestFlight.Status != FlightStatusType.ToTarget)
                {
                    return new TimeSpan();
                }
                var now = SA.Common.SharedProviders.SharedTime.Instance.Now;
                var timeFlightEnded = ClosestFlight.TimeFlightEnded;
                var remaining = timeFlightEnded - now;
                if (remaining.Ticks < 0)
                {
                    return new TimeSpan();
                }
                return remaining;
            }
        }

        public FlightPublicInfo ClosestFlight;

        private FlightRefreshScheduler _refreshScheduler;

        protected override void OnInitialized()
        {
            // The scheduler exists only between initialization and deinitialization; Subscribe and
            // Unsubscribe rely on it being non-null.
            _refreshScheduler = new FlightRefreshScheduler(ForeignFlightsRefreshInterval);
        }

        protected override void OnDeinitialized()
        {
            _refreshScheduler = null;
        }

        protected override void OnActivated()
        {
            RefreshForeignFlights();
        }

        protected override void Subscribe()
        {
            Model.OnForeignFlighsChanged += ForeignFlightsChanged;
            _refreshScheduler.ForeignFlightsLoaded += ForeignFlightsLoaded;
            Model.OnReconnectPerformed += ReconnectPerformed;

            GameClient.Instance.DiscreteUpdateTimelinesSystem.Subscribe(TimeUpdated);
        }

        protected override void Unsubscribe()
        {
            Model.OnForeignFlighsChanged -= ForeignFlightsChanged;
            _refreshScheduler.ForeignFlightsLoaded -= ForeignFlightsLoaded;
            Model.OnReconnectPerformed -= ReconnectPerformed;

            GameClient.Instance.DiscreteUpdateTimelinesSystem.Unsubscribe(TimeUpdated);
        }

        private void ReconnectPerformed()
        {
            RefreshForeignFlights();
        }

        private void ForeignFlightsLoaded(FlightPublicInfo[] flights)
        {
            var closestFlight = GetClosestFlight(flights);
            // Listeners are notified only when the chosen flight differs by == from the current
            // one, not on every load.
            if (ClosestFlight == closestFlight)
            {
                return;
            }
            ClosestFlight = closestFlight;
            OnStateChanged.NullCheckInvoke();
        }

        private void ForeignFlightsChanged()
        {
            RefreshForeignFlights();
        }

        private void RefreshForeignFlights()
        {
            _refreshScheduler.RequestRefresh();
        }

        private FlightPublicInfo GetClosestFlight(FlightPublicInfo[] flights)
        {
            if (flights == null || flights.Length == 0)
            {
                return null;
            }

            // Only attack missions that are heading to the target are considered.
            var attackFlights = flights
                                 .Where(f => f.Status == FlightStatusType.ToTarget && f.Mission == FlightMissionType.Attack)
                                 .ToArray();
            if (attackFlights.Length == 0)
            {
                return null;
            }

            // Keeps the flight with the earliest TimeFlightEnded; on a tie, the flight seen first
            // wins. Flights ending in 5 and in 2 minutes give the 2-minute one.
            var closestFlight =
                    attackFlights.Aggregate((closest, f) =>
                                             closest == null || closest.TimeFlightEnded > f.TimeFlightEnded ? f : closest);
            return closestFlight;
        }

        private void TimeUpdated()
        {
            _refreshScheduler.Update();
        }
    }
}
