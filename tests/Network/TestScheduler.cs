/*
 * Any thread can queue work with ScheduleExecution or flag a receive with TryReceive. Both pulse
 * the queue's monitor, so the loop wakes at once instead of after its 50 ms wait. Each pass runs
 * at most one queued action, then the receive action until no new receive was asked for meanwhile,
 * then the ping if more than a second has passed. Dispose only sets a flag: the loop stops within
 * about 50 ms, and actions still queued are never run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Comfort.Net.Dispatching;

namespace Tests.Network
{
    /// <summary>
    /// Runs a dispatcher's work on one background thread, the way the game's frame loop does:
    /// queued actions, then the receive action when asked, and the ping action about once a second.
    /// </summary>
    internal sealed class TestScheduler : IDispatchingScheduler, IDisposable
    {
        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly Thread _thread;
        private volatile bool _receive;
        private volatile bool _stopped;
        /// <summary>
        /// Only the scheduler thread reads this field, through the write-only PingAction.
        /// </summary>
        private Action _ping;
        private DateTime _lastPing = DateTime.UtcNow;

        public TestScheduler()
        {
            _thread = new Thread(Run) { IsBackground = true };
            _thread.Start();
        }

        public Action ReceiveAction { get; set; }
        public Action PingAction { set { _ping = value; } }

        /// <summary>
        /// Settings are ignored; the wait and ping intervals are fixed.
        /// </summary>
        public void SetSettings(ISchedulerSettings settings)
        {
        }

        public void ScheduleExecution(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_queue);
            }
        }

        public void TryReceive()
        {
            _receive = true;
            lock (_queue)
                Monitor.PulseAll(_queue);
        }

        private void Run()
        {
            while (!_stopped)
            {
                Action action = null;
                lock (_queue)
                {
                    // The loop waits only when nothing is pending. It wakes on a pulse or after 50
                    // ms, so _stopped and the ping time are checked even when no work arrives.
                    if (_queue.Count == 0 && !_receive)
                        Monitor.Wait(_queue, 50);
                    if (_queue.Count > 0)
                        action = _queue.Dequeue();
                }
                // The action runs outside the lock, so other threads can keep queueing while it
                // runs.
                action?.Invoke();
                while (_receive)
                {
                    // The flag is cleared before the call, so a TryReceive made during
                    // ReceiveAction starts one more round instead of being lost.
                    _receive = false;
                    ReceiveAction?.Invoke();
                }
                if (_ping != null && (DateTime.UtcNow - _lastPing).TotalSeconds > 1)
                {
                    _lastPing = DateTime.UtcNow;
                    _ping();
                }
            }
        }

        public void Dispose()
        {
            _stopped = true;
        }
    }
}
