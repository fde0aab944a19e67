/*
 * Accumulates frame time in a callback registered with UpdateProvider and runs the action each
 * time the period is reached. Create is the only way to build a timer and registers it at once. A
 * one-shot timer unregisters itself before firing; a repeating one stays registered.
 */
using System;
using UnityEngine;

namespace SA.Common
{
    /// <summary>
    /// Calls an action after a delay in seconds (game time), once or every period when repeating;
    /// it runs on the UpdateProvider.
    /// </summary>
    public class Timer
    {
        private readonly float _period;
        private readonly Action _onComplete;
        private readonly bool _repeat;
        private float _elapsed;

        private Timer(float period, Action onComplete, bool repeat)
        {
            _period = period;
            _onComplete = onComplete;
            _repeat = repeat;
        }

        public static Timer Create(float seconds, Action onComplete, bool repeat)
        {
            var timer = new Timer(seconds, onComplete, repeat);
            // The subscription holds a delegate to the timer, so the caller need not keep a
            // reference for it to keep running.
            UpdateProvider.Instance.SubscribeUpdate(timer.Tick);
            return timer;
        }

        private void Stop()
        {
            UpdateProvider.Instance.UnSubscribeUpdate(Tick);
        }

        private void Tick()
        {
            // Time.deltaTime is scaled game time, so changing Time.timeScale speeds up, slows down
            // or pauses the timer too.
            _elapsed += Time.deltaTime;
            if (_elapsed < _period)
            {
                return;
            }

            // Subtracting the period instead of zeroing keeps the overshoot. A 1-second repeating
            // timer that fires at 1.02 s next fires near 2 s. At most one firing happens per
            // frame, even when a long frame covers several periods.
            _elapsed -= _period;
            if (!_repeat)
            {
                // The timer unsubscribes before invoking the action, so it is no longer ticked
                // even if the action takes a while or throws.
                Stop();
            }

            if (_onComplete != null)
            {
                _onComplete();
            }
        }
    }
}
