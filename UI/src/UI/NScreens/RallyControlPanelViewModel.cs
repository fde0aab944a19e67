/*
 * View model for the rally control panel, focused on spying on the rally target. ActivateSources
 * creates an EspionageMonitor for the target, and Subscribe and Unsubscribe rely on that monitor
 * existing. The monitor's events and the model's events are re-raised as simple parameterless
 * events for the view. It also works out the commander-specific cancel key and the longest slot
 * flight time, and lets only the commander send a spy flight or start buying what one costs.
 */
using System;
using System.Linq;
using Client.Helpers;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using UI.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Flights;

namespace UI.NScreens
{
    public class RallyControlPanelViewModel : ViewModelBase<RallyWidgetParameters>
    {
        private const string CancelRallyKey = "rallyscreen_cancel";
        private const string ExitRallyKey = "rallyscreen_option_exit";

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw.
        /// </summary>
        public event Action SpyStatusUpdated = () => { };
        public event Action EspionageStarted = () => { };
        public event Action EspionageCompleted = () => { };
        public event Action FlightTimeUpdated = () => { };

        private EspionageMonitor _espionageMonitor;

        public bool SpyingInProgress => _espionageMonitor.SpyingInProgress;
        public bool HasSpyFlight => SpyingInProgress && _espionageMonitor.CurrentSpyFlight != null;
        /// <summary>
        /// TimeFlightStarted and TimeFlightEnded read the current flight, so they are only valid
        /// when HasSpyFlight is true.
        /// </summary>
        public DateTime TimeFlightStarted => _espionageMonitor.CurrentSpyFlight.TimeFlightStarted;
        public DateTime TimeFlightEnded => _espionageMonitor.CurrentSpyFlight.TimeFlightEnded;
        public bool IsCommander => ViewParams.CurrentUser == ViewParams.Model.Ally.Commander;
        /// <summary>
        /// Returns a localization key rather than display text: the cancel key for the commander
        /// and the exit key for everyone else.
        /// </summary>
        public string CancelRallyText => IsCommander ? CancelRallyKey : ExitRallyKey;
        public bool HasReport => ViewParams.Model.Report != null;
        
        
        /// <summary>
        /// The longest flight time among the ally slots; slots with no user count as 0.
        /// </summary>
        private float FlightTime => ViewParams.Model.Ally.Slots.Max(s => s.User != null ? s.User.FlightTime : 0);
        /// <summary>
        /// Becomes negative once the flight's end time has passed.
        /// </summary>
        public TimeSpan EspionageTimeLeft => TimeFlightEnded - SharedTime.Instance.Now;

        public float EspionageProgress
        {
            get
            {
                DateTime now = SharedTime.Instance.Now;
                // Example: a flight from 10:00 to 10:10 read at 10:05 gives 300000 / 600000 = 0.5.
                // The value is not clamped, so it goes above 1 after the end, and it is only valid
                // while HasSpyFlight is true.
                double progress = (now - TimeFlightStarted).TotalMilliseconds / (TimeFlightEnded - TimeFlightStarted).TotalMilliseconds;
                return (float) progress;
            }
        }

        /// <summary>
        /// A flight time of zero, for example when every slot is empty, shows as "-".
        /// </summary>
        public string FlightTimeText => FlightTime > float.Epsilon 
            ? CommonUIHelpers.TimeToString(FlightTime, NFormatHelperEnums.ValueFormatTime.Process) 
            : "-";

        public void SendSpy()
        {
            // Non-commanders get no effect at all.
            if (!IsCommander)
            {
                return;
            }

            // If resources are short, the purchase flow for this target is opened and no flight is
            // sent.
            if(!UserHelper.IsEnoughResourcesToSpy(ViewParams.Model.Target.Id))
            {
                UserHelper.BuyResourcesForEspionage(ViewParams.Model.Target.Id);
                return;
            }
            
            // The flight always departs from the current user's home planet toward the rally
            // target.
            GameClient.Instance.FlightsSender.SendEspionagePlainFlight(GameClient.Instance.User.HomePlanetId, ViewParams.Model.Target.Id);
        }
        
        protected override void ActivateSources()
        {
            base.ActivateSources();
            
            _espionageMonitor = new EspionageMonitor();
            _espionageMonitor.Activate(ViewParams.Model.Target);
        }

        protected override void DeactivateSources()
        {
            base.DeactivateSources();
            _espionageMonitor.Deactivate();
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            
            ViewParams.Model.ReportStatusChanged += OnReportStatusChanged;
            ViewParams.Model.Ally.SlotsUpdated += OnAllySlotsUpdated;
            
            _espionageMonitor.EspionageStarted += OnEspionageStarted;
            _espionageMonitor.EspionageCompleted += OnEspionageCompleted;
            _espionageMonitor.EspionageUpdated += OnEspionageUpdated;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            
            ViewParams.Model.ReportStatusChanged -= OnReportStatusChanged;
            ViewParams.Model.Ally.SlotsUpdated -= OnAllySlotsUpdated;
            
            _espionageMonitor.EspionageStarted -= OnEspionageStarted;
            _espionageMonitor.EspionageCompleted -= OnEspionageCompleted;
            _espionageMonitor.EspionageUpdated -= OnEspionageUpdated;
        }

        private void OnReportStatusChanged()
        {
            // A change in report status is passed on to the view as a spy status update.
            OnEspionageUpdated();
        }

        private void OnEspionageStarted(DateTime startTime, DateTime finishTime)
        {
            EspionageStarted();
        }

        private void OnEspionageCompleted(Report report)
        {
            // EspionageCompleted handlers run before the report is stored, so during those
            // handlers HasReport still shows the earlier state.
            EspionageCompleted();
            ViewParams.Model.SetReport(report);
        }

        private void OnEspionageUpdated()
        {
            SpyStatusUpdated();
        }

        private void OnAllySlotsUpdated()
        {
            FlightTimeUpdated();
        }
    }
}
