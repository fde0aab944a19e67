/*
 * Sets up client statistics and sends them. Init reads the project and the logic version, then
 * builds a StatisticsContext from a shared event pool, a queue processor and a base setter, and
 * registers that context with ClientStatistics. It also starts a Worker that runs coroutines on
 * this MonoBehaviour. Every 20 seconds, or on demand, the Worker takes the queued events, posts
 * them as JSON to the settings' StatUrl and hands them back to the pool. InitForUser must follow
 * Init, because it swaps the context's setter for one that carries user data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameSettings;
using SA.Common.Versioning;
using SA.Shared.Logic;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Statistics;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace Core.Statistics
{
    public class MainStatistics : MonoBehaviour
    {
        private string _project;

        private Worker _worker;
        private StatisticsContext _statisticsContext;
        private uint _logicVersion;
        /// <summary>
        /// The processor and the context share this one pool: events are created from it and
        /// released back to it after sending.
        /// </summary>
        private readonly StatisticEventPool _eventPool = new StatisticEventPool();
        
        public void Init()
        {
            _project = MainApplication.Instance.ApplicationSettings.StatProject;
            _logicVersion = MainApplication.Instance.ApplicationSettings.SharedLogicVersion.GetVersionNumber();
            InitPostMode();
        }

        public void ForceProcessEvents()
        {
            // Does nothing before Init, since no worker exists yet.
            if (_worker != null)
                _worker.ForceProcessEvents();
        }

        public void InitForUser(User user, string statisticsSessionId)
        {
            if (user == null)
                throw new System.ArgumentNullException("user");

            // When the connection info has no realm, this placeholder text is used instead.
            string realmId = MainApplication.Instance.ConnectionInfos.RealmId ?? "no_realm_specified";
            // Throws a NullReferenceException if Init has not run, because the context is only
            // created there.
            _statisticsContext.SetBaseSetter(new GameEventSetter(_project, Env, user, _logicVersion, statisticsSessionId, realmId));
        }

        private void InitPostMode()
        {
            string realmId = MainApplication.Instance.ConnectionInfos.RealmId ?? "no_realm_specified";

            var processor = new StatisticsQueueProcessor(_eventPool);

            _statisticsContext = new StatisticsContext(
                _eventPool
                , processor
                , new StatisticsEventSetter(_project, Env, _logicVersion, realmId)
            );

            // Stop calls StopAllCoroutines on this component, which ends every coroutine it runs,
            // not only the worker's.
            if (_worker != null)
                _worker.Stop();

            // The worker's coroutines end if this component is destroyed or its GameObject is
            // deactivated.
            _worker = new Worker(this, processor, new EventSerializer());
            _worker.Start();

            ClientStatistics.Init(_statisticsContext);
        }

        //log only mode
        private void InitLoggerMode()
        {
            string realmId = MainApplication.Instance.ConnectionInfos.RealmId ?? "no_realm_specified";

            var processor = new StatisticsLogProcessor(
                _eventPool
                , new EventLogger(new EventSerializer())
            );
            
            _statisticsContext = new StatisticsContext(
                _eventPool
                , processor
                , new StatisticsEventSetter(_project, Env, _logicVersion, realmId)
            );

            ClientStatistics.Init(_statisticsContext);
        }

        #region Sender

        private class Worker
        {
            private static string StatUrl => MainApplication.Instance.ApplicationSettings.StatUrl;

            private readonly MainStatistics _mainStatistics;
            private readonly IStatisticsEventProcessor _processor;
            private readonly EventSerializer _eventSerializer;

            private bool _active;

            private readonly Dictionary<string, string> _headers = new Dictionary<string, string>
            {
                { "Content-Type", "application/json" }
            };

            /// <summary>
            /// One WaitForSeconds instance is reused for every wait of the timer loop.
            /// </summary>
            private readonly WaitForSeconds _period = new WaitForSeconds(20);

            public Worker(MainStatistics mainStatistics, IStatisticsEventProcessor processor, EventSerializer eventSerializer)
            {
                _mainStatistics = mainStatistics;
                _processor = processor;
                _eventSerializer = eventSerializer;
            }

            public void Start()
            {
                _active = true;
                StartCoroutine(TimerUpdate());
            }

            public void Stop()
            {
                _active = false;
                // Clearing _active alone would only end the loop after its current wait, so the
                // coroutines are also stopped directly.
                _mainStatistics.StopAllCoroutines();
            }

            public void ForceProcessEvents()
            {
                // Runs outside the timer, so it can overlap with a timed batch.
                StartCoroutine(ProcessEvents());
            }

            private Coroutine StartCoroutine(IEnumerator enumerator)
            {
                return _mainStatistics.StartCoroutine(enumerator);
            }

            private IEnumerator PostAsync(ICollection<StatisticsEvent> events)
            {
                byte[] content = _eventSerializer.SerializeToBytes(events);
                // WWW sends a POST here because a body is supplied, with the header marking it as
                // JSON.
                var post = new WWW(StatUrl, content, _headers);
                yield return post;

                // A failed request is only logged; ProcessEvents releases the batch either way.
                if (!string.IsNullOrEmpty(post.error))
                    Debug.LogWarning("Statistics error: " + post.error);
            }

            private IEnumerator ProcessEvents()
            {
                // Takes all events queued so far; an empty batch sends no request.
                IList<StatisticsEvent> newEvents = _processor.TakeEvents();
                if (uLogger.CanSendLog(uLogLevel.INFO))
                    uLogger.Log($"Processing [{newEvents.Count}] statistics events", uLogLevel.INFO, "Statistics", uLogSystem.MODULE_STATISTICS);

                if (newEvents.Any())
                {
                    yield return StartCoroutine(PostAsync(newEvents));
                    // Events go back to the pool only after the post coroutine has finished.
                    _processor.ReleaseEvents(newEvents);
                }
            }

            private IEnumerator TimerUpdate()
            {
                // _active is checked only after each wait, so the first batch goes out 20 seconds
                // after Start.
                while (_active)
                {
                    yield return _period;
                    yield return StartCoroutine(ProcessEvents());
                }
            }

        }

        private class EventLogger : IStatisticsLogger
        {
            private readonly EventSerializer _eventSerializer;

            public EventLogger(EventSerializer eventSerializer)
            {
                _eventSerializer = eventSerializer;
            }

            #region Implementation of IStatisticsLogger

            public void LogEvent(StatisticsEvent @event)
            {
                if (uLogger.CanSendLog(uLogLevel.INFO))
                    uLogger.Log(_eventSerializer.SerializeToString(@event), uLogLevel.INFO, "Statistics", uLogSystem.MODULE_STATISTICS);
            }

            public void LogEvents(IEnumerable<StatisticsEvent> events)
            {
                if (uLogger.CanSendLog(uLogLevel.INFO))
                    uLogger.Log(_eventSerializer.SerializeToString(events), uLogLevel.INFO, "Statistics", uLogSystem.MODULE_STATISTICS);
            }

            #endregion
        }

        #endregion

        private static Env Env
        {
            // Computed on every access from the current client environment.
            get { return MainApplication.GetClientEnv().ToEnv(); }
        }

    }
}
