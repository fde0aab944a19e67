/*
 * Tracks the user's general-espionage flight toward one galaxy entity and raises events as that
 * espionage starts, changes and ends. Activate stores the target, creates and activates a flights
 * events monitor, subscribes to the report store, flight-added and flight-change events, and then
 * computes the current spy flight once. Deactivate removes the same subscriptions and deactivates
 * that monitor, so it must follow Activate. SpyingInProgress and CurrentSpyFlight are shared state
 * that each handler rewrites. They are recomputed on any flight change, set when a qualifying
 * flight is added, and cleared when an espionage report about the target arrives.
 */
using System;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using UI.NScreens.NMccScreen.Model;

namespace UI.NScreens
{
    public class EspionageMonitor
    {
        //__________________________________________________________________
        public event Action<DateTime, DateTime> EspionageStarted = (s, f) => {};
        public event Action<SA.Shared.Logic.Storable.Reports.Report> EspionageCompleted = r => { };
        public event Action EspionageUpdated = () => { };

        private FlightsEventsMonitor _eventsMonitor;
        private GalaxyEntity _target;

        public bool SpyingInProgress { get; private set; }
        public IFlight CurrentSpyFlight { get; private set; }

        //__________________________________________________________________
        public void Activate(GalaxyEntity target)
        {
            _target = target;

            // A new monitor is created on each activation, and Deactivate deactivates that same
            // instance.
            _eventsMonitor = new FlightsEventsMonitor();
            _eventsMonitor.Activate();

            Subscribe();
            // Runs after subscribing, so a spy flight that is already in the air at activation is
            // reflected at once.
            UpdateSpyFlight();
        }

        //__________________________________________________________________
        public void Deactivate()
        {
            Unsubscribe();
            _eventsMonitor.Deactivate();
        }

        //__________________________________________________________________
        private void Subscribe()
        {
            var client = GameClient.Instance;
            client.ReportStore.OnReportApplied += OnReportApplied;
            client.User.Flights.OnFlightAdded += OnFlightCreated;
            _eventsMonitor.OnUserFlightsChanged += UpdateSpyFlight;
        }

        //__________________________________________________________________
        private void Unsubscribe()
        {
            var client = GameClient.Instance;
            client.ReportStore.OnReportApplied -= OnReportApplied;
            client.User.Flights.OnFlightAdded -= OnFlightCreated;
            _eventsMonitor.OnUserFlightsChanged -= UpdateSpyFlight;
        }

        private void UpdateSpyFlight()
        {
            CurrentSpyFlight = GetCurrentSpyFlight();
            // A flight can be found here while SpyingInProgress stays false. For example, a
            // matching flight whose status is no longer ToTarget, a fake flight, or one from
            // another home planet is kept as CurrentSpyFlight but does not count as spying.
            SpyingInProgress = CurrentSpyFlight != null && GetEspionageStatus(CurrentSpyFlight);
            EspionageUpdated();
        }

        //__________________________________________________________________
        private void OnFlightCreated(IFlight flight)
        {
            // A flight that fails the checks leaves SpyingInProgress as it is and raises no event.
            if (!GetEspionageStatus(flight)) return;
            SpyingInProgress = true;

            // The user's flight list is queried again instead of using the argument, so
            // CurrentSpyFlight is the first matching flight in the list, which may be an earlier
            // one to the same target.
            CurrentSpyFlight = GetCurrentSpyFlight();
            EspionageStarted(flight.TimeFlightStarted, flight.TimeFlightEnded);
        }
        
        //__________________________________________________________________
        private void OnFlightToHomeStarted(User user, Flight flight)
        {
            if (flight.Status == FlightStatusType.ToTarget)
            {
                SpyingInProgress = false;
                CurrentSpyFlight = null;
            }

            EspionageStarted(flight.TimeFlightStarted, flight.TimeFlightEnded);
        }

        //__________________________________________________________________
        public void OnReportApplied(SA.Shared.Logic.Storable.Reports.Report report)
        {
            var espionageReport = report as EspionageReport;
            // Non-espionage reports and espionage reports about any other defender are ignored.
            // _target must have been set by Activate.
            if (espionageReport == null || espionageReport.GetDefenderInfo().Id != _target.Id)
                return;

            // The event is raised before the state is cleared, so handlers still see the spying
            // flag and flight from before the report. EspionageUpdated is not raised on this path.
            EspionageCompleted(report);

            SpyingInProgress = false;
            CurrentSpyFlight = null;
        }

        private IFlight GetCurrentSpyFlight()
        {
            var flights = GameClient.Instance.User.Flights.Flights;
            // This matches only by target and mission, without the fake, home-planet and status
            // checks, which is why GetEspionageStatus is applied separately.
            var spyFlight = flights.FirstOrDefault(flight => flight.TargetPlanetId == _target.Id && flight.Mission == FlightMissionType.GeneralEspionage);
            return spyFlight;
        }
        
        /// <summary>
        /// Every check must pass for a true result, and a null flight gives false.
        /// </summary>
        private bool GetEspionageStatus(IFlight flight)
        {
            if (flight == null) return false;
            if (flight.Fake) return false;

            if (flight.Mission != FlightMissionType.GeneralEspionage) return false;
            if (flight.HomePlanetId != GameClient.Instance.User.HomePlanetId) return false;
            if (flight.TargetPlanetId != _target.Id) return false;
            // Only an outgoing flight counts as an active espionage.
            if (flight.Status != FlightStatusType.ToTarget) return false;

            return true;
        }
    }
}
