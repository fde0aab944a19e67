/*
 * Throttles requests for foreign flights. Only one request counts as outstanding; a request made
 * while busy is queued and runs once the answer arrives or the wait passes 3 s. In auto mode a
 * request also fires each time the interval since the last start has passed. Timing uses Unity's
 * Time.time, and queued or automatic requests start only from Update, so Update must be called
 * every frame. Loaded flights are passed to ForeignFlightsLoaded.
 */
using System;
using SA.Shared.Logic.Transferable;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Model
{
    public class FlightRefreshScheduler
    {
        public event Action<FlightPublicInfo[]> ForeignFlightsLoaded = f => { };

        /// <summary>
        /// Minimum gap between starts of two requests, in seconds.
        /// </summary>
        private const float MinRefreshInterval = 0.1f;
        /// <summary>
        /// After this many seconds a pending request no longer blocks a new one.
        /// </summary>
        private const float RefreshTimeout = 3f;

        private float _lastRefreshTime;
        private float _autoRefreshInterval;
        private bool _refreshScheduled;
        private bool _refreshInProgress;
        private bool _autoRefresh;

        public FlightRefreshScheduler()
        {
            _autoRefresh = false;
        }

        public FlightRefreshScheduler(float autoRefreshInterval)
        {
            _autoRefresh = true;
            _autoRefreshInterval = autoRefreshInterval;
        }

        /// <summary>
        /// A request is allowed when none is pending or the pending one has timed out, and more
        /// than 0.1 s has passed since the last start. Example: a request started at t=10 blocks
        /// Update at t=12, and a queued request runs once t passes 13.
        /// </summary>
        private bool CanPerformRequest { get { return (!_refreshInProgress || RefreshTimedOut) && Time.time > _lastRefreshTime + MinRefreshInterval; } }
        private bool RefreshTimedOut { get { return _refreshInProgress && Time.time > _lastRefreshTime + RefreshTimeout; } }


        /// <summary>
        /// While idle, this starts a request at once, without the 0.1 s gap check; while busy, it
        /// only marks a request for Update to run.
        /// </summary>
        public void RequestRefresh()
        {
            if (_refreshInProgress)
            {
                _refreshScheduled = true;
            }
            else
            {
                PerformRefreshRequest();
            }
        }

        public void Update()
        {
            if (CanPerformRequest)
            {
                // Example: with an interval of 5 and the last start at t=10, an automatic request
                // fires on the first Update after t=15.
                bool timeToUpdate = _autoRefresh && Time.time > _lastRefreshTime + _autoRefreshInterval;


                if (_refreshScheduled || timeToUpdate)
                {
                    PerformRefreshRequest();
                }
            }
        }


        private void PerformRefreshRequest()
        {
            // Marks the request pending and clears the queued flag before the call, and stamps the
            // start time that the timeout and the intervals are measured from.
            _refreshInProgress = true;
            _refreshScheduled = false;
            _lastRefreshTime = Time.time;

            GameClient.Instance.Commander.GetForeignFlights(OnForeignFlightsLoaded);
        }

        private void OnForeignFlightsLoaded(FlightPublicInfo[] foreignFlights)
        {
            // Clears the pending flag before notifying listeners, so a RequestRefresh made from a
            // listener starts a request at once.
            _refreshInProgress = false;

            ForeignFlightsLoaded(foreignFlights);
        }
    }
}
