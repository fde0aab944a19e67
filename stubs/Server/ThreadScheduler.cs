// Stand-in for the game's servers: one thread that runs the Comfort dispatcher's work and every
// handler of the game server, in the order it was scheduled.
using System;
using System.Collections.Generic;
using System.Threading;
using Comfort.Net.Dispatching;

namespace StandInServer
{
    public sealed class ThreadScheduler : IDispatchingScheduler, IDisposable
    {
        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly Thread _thread;
        private volatile bool _receive;
        private volatile bool _stopped;
        private Action _ping;
        private DateTime _lastPing = DateTime.UtcNow;

        public ThreadScheduler()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "game-server" };
            _thread.Start();
        }

        public Action ReceiveAction { get; set; }

        public Action PingAction
        {
            set { _ping = value; }
        }

        public void SetSettings(ISchedulerSettings settings)
        {
        }

        public void ScheduleExecution(Action action)
        {
            if (action == null)
                return;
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
                    if (_queue.Count == 0 && !_receive)
                        Monitor.Wait(_queue, 100);
                    if (_queue.Count > 0)
                        action = _queue.Dequeue();
                }
                Invoke(action);
                while (_receive)
                {
                    _receive = false;
                    Invoke(ReceiveAction);
                }
                if (_ping != null && (DateTime.UtcNow - _lastPing).TotalSeconds > 1)
                {
                    _lastPing = DateTime.UtcNow;
                    Invoke(_ping);
                }
            }
        }

        private static void Invoke(Action action)
        {
            if (action == null)
                return;
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log.Write("game", "error: " + e);
            }
        }

        public void Dispose()
        {
            _stopped = true;
        }
    }
}
