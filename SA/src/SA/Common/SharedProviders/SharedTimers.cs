using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SA.Common.SharedProviders
{
    /// <summary>
    /// Named stopwatches: StartTimer (re)starts one, GetTimerSpan reads the time since then, or
    /// zero for a name never started.
    /// </summary>
    public sealed class SharedTimers
    {
        public static readonly SharedTimers Instance = new SharedTimers();

        private readonly Dictionary<string, Stopwatch> _timers = new Dictionary<string, Stopwatch>();

        public void StartTimer(string name)
        {
            lock (_timers)
            {
                _timers[name] = Stopwatch.StartNew();
            }
        }

        public TimeSpan GetTimerSpan(string name)
        {
            lock (_timers)
            {
                return _timers.TryGetValue(name, out var timer) ? timer.Elapsed : TimeSpan.Zero;
            }
        }
    }
}
