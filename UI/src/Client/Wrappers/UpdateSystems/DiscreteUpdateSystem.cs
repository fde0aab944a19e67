/*
 * Base class for callbacks that fire on a fixed interval while there are subscribers. Update adds
 * frame time and calls InvokeUpdate when the interval is reached. A reference count activates the
 * GameEventsMonitor and the subclass Subscribe hook on the first subscription, and reverses both
 * when the count falls back to zero.
 */
using System;
using Client.Monitors;
using Core.Utilities.Extensions;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace Client.Wrappers.UpdateSystems
{
    public class DiscreteUpdateSystem : ClientPersistentBase
    {
        private float _timePassed;
        protected float UpdateInterval;
        /// <summary>
        /// Number of live registrations; moving from 0 to 1 activates and from 1 to 0 deactivates.
        /// </summary>
        private int _refCount;

        protected GameEventsMonitor EventsMonitor = new GameEventsMonitor();

        public DiscreteUpdateSystem(float updateInterval)
        {
            UpdateInterval = updateInterval;
        }

        private event Action OnDiscreteUpdate;

        /// <summary>
        /// Duplicates are ignored so one callback adds a single reference; the new subscriber is
        /// called at once.
        /// </summary>
        public void Subscribe(Action callback)
        {
            if (OnDiscreteUpdate.IsPresent(callback))
            {
                return;
            }

            RefAdded();
            OnDiscreteUpdate += callback;
            InvokeUpdate();
        }

        public void Unsubscribe(Action callback)
        {
            if (!OnDiscreteUpdate.IsPresent(callback))
            {
                return;
            }

            OnDiscreteUpdate -= callback;
            RefRemoved();
        }

        /// <summary>
        /// An interval below float.Epsilon, such as 0, calls every frame.
        /// </summary>
        public override void Update()
        {
            if (UpdateInterval < float.Epsilon)
            {
                InvokeUpdate();
                return;
            }

            _timePassed += Time.deltaTime;
            if (_timePassed >= UpdateInterval)
            {
                InvokeUpdate();
            }
        }

        protected void InvokeUpdate()
        {
            // When skipped, elapsed time keeps growing, so the next valid Update calls at once.
            if (!IsInited || EventsMonitor != null && !EventsMonitor.ListenerValid)
            {
                return;
            }

            // Carries over the overshoot: interval 2 and 2.5 passed leaves 0.5. An early call at
            // 0.7 goes to -1.3 and is clamped to 0, restarting the wait.
            _timePassed -= UpdateInterval;
            _timePassed = Mathf.Max(_timePassed, 0.0f);

            OnDiscreteUpdate.SafeInvoke();

            OnInvokedUpdate();
        }

        protected virtual void OnInvokedUpdate()
        {
        }

        protected void RefAdded()
        {
            if (_refCount == 0)
            {
                Activate();
            }

            _refCount++;
        }

        protected void RefRemoved()
        {
            _refCount--;

            if (_refCount == 0)
            {
                Deactivate();
            }
        }

        private void Activate()
        {
            EventsMonitor?.Activate();
            Subscribe();
        }

        private void Deactivate()
        {
            Unsubscribe();
            EventsMonitor?.Deactivate();
        }

        protected virtual void Subscribe()
        {
        }

        protected virtual void Unsubscribe()
        {
        }

        /// <summary>
        /// Resets the count without calling Deactivate and nulls the monitor, so later ticks skip
        /// the monitor check.
        /// </summary>
        protected override void OnDisposing()
        {
            Unsubscribe();
            EventsMonitor?.Deactivate();
            EventsMonitor = null;
            _refCount = 0;

            OnDiscreteUpdate = null;
        }
    }
}
