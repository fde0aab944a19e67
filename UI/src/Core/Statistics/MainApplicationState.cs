/*
 * Keeps per-session counters from construction onward (reconnects, full reloads, soft reloads,
 * pauses and reload errors), and flags that decide whether silent or soft reloads are allowed.
 * GetSummary turns these counters into readable text.
 */
using System;
using SA.Common.SharedProviders.Reporter;

namespace Core.Statistics
{
    public sealed class MainApplicationState
    {
        private int _sessionReconnects;
        private int _sessionReloads;
        private int _sessionSoftReloads;
        private int _sessionPauses;
        private int _sessionReloadErrors;
        
        /// <summary>
        /// Counts soft reloads since the last full reload. CanRunSoftReload allows them while the
        /// count is below 2. For example, two calls to RegisterReloadSoft bring it to 2 and block
        /// further soft reloads until RegisterReload resets it to 0.
        /// </summary>
        private int _softReloadTrigger;

        private readonly DateTime _started;

        public MainApplicationState()
        {
            _started = DateTime.Now;
            
            // The silent-reload flag starts true. SilentReloadStarted clears it, and only
            // LoadingFinished sets it true again.
            CanReloadSilentOnInit = true;
        }

        public void RegisterReconnect()
        {
            _sessionReconnects++;
        }

        public void RegisterReload()
        {
            _sessionReloads++;
            _softReloadTrigger = 0;
        }

        public bool HasReload()
        {
            // Soft reloads also count, so this is true after the first reload of either kind.
            return _sessionReloads > 0 || _sessionSoftReloads > 0;
        }

        public void LoadingStarted()
        {
            
        }

        public void LoadingFinished()
        {
            CanReloadSilentOnInit = true;
        }

        public bool CanReloadSilentOnInit { get; private set; }
        
        public void SilentReloadStarted()
        {
            CanReloadSilentOnInit = false;
        }
        
        public bool CanRunSoftReload()
        {
            return _softReloadTrigger < 2;
        }

        public void RegisterReloadSoft()
        {
            _sessionSoftReloads++;
            _softReloadTrigger++;
        }

        public void RegisterReloadableError()
        {
            _sessionReloadErrors++;
        }

        public void OnApplicationPause(bool pause)
        {
            // Both pause and resume are reported, but only pauses are counted.
            SharedActionsReporter.Instance.Get().ReportMajor(pause
                ? ReportedUserActionType.ApplicationPause
                : ReportedUserActionType.ApplicationResume);

            if (pause)
            {
                _sessionPauses++;
            }
        }

        public string GetSummary()
        {
            DateTime time = DateTime.Now;
            // Measured with local wall-clock time from construction, so the elapsed time spans
            // every reload and reconnect in between.
            double seconds = (time - _started).TotalSeconds;

            string result = "Session time (with reloads/reconnects etc): " + seconds + " seconds. "
                            + "Started at " + _started + "\n";
            result += "Reconnects: " + _sessionReconnects + "\n";
            result += "Reloads: " + _sessionReloads + "\n";
            result += "Soft Reloads: " + _sessionSoftReloads + "\n";
            result += "Reload Errors: " + _sessionReloadErrors + "\n";
            result += "Session Pauses: " + _sessionPauses + "\n";
            return result;
        }
    }
}
