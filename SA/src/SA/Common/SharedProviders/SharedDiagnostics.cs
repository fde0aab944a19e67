/*
 * Measures named sections of shared code. A caller takes a watch from StartTimerInstance, runs the
 * section, then hands the watch to StopTimerInstance, which stops it and writes the elapsed
 * milliseconds to the output. Init sets both the output and the watch factory. Until then a
 * DummyWatchFactory is in place and nothing is written.
 */
using System;

namespace SA.Common.SharedProviders
{
    /// <summary>
    /// Times named pieces of shared code. The watch factory decides whether time is measured at
    /// all; results go to the diagnostics output.
    /// </summary>
    public sealed class SharedDiagnostics
    {
        public static readonly SharedDiagnostics Instance = new SharedDiagnostics();

        public enum Timers
        {
            Battle,
        }

        public interface IDiagnosticsOutput
        {
            void LogDiagnostics(string message, bool error);
        }

        public interface IWatch
        {
            void Stop();
            TimeSpan Elapsed { get; }
        }

        public interface IWatchFactory
        {
            IWatch StartNew();
        }

        /// <summary>
        /// Measures nothing: every watch reads zero and nothing is reported.
        /// </summary>
        public sealed class DummyWatchFactory : IWatchFactory
        {
            /// <summary>
            /// One stateless watch is shared by every StartNew call.
            /// </summary>
            private static readonly IWatch Watch = new DummyWatch();

            public IWatch StartNew() => Watch;

            private sealed class DummyWatch : IWatch
            {
                public void Stop() { }
                public TimeSpan Elapsed => TimeSpan.Zero;
            }
        }

        private IDiagnosticsOutput _output;
        private IWatchFactory _watchFactory = new DummyWatchFactory();

        public void Init(IDiagnosticsOutput output, IWatchFactory watchFactory)
        {
            _output = output;
            // A null factory falls back to the dummy, so _watchFactory is never null.
            _watchFactory = watchFactory ?? new DummyWatchFactory();
        }

        public IWatch StartTimerInstance()
        {
            return _watchFactory.StartNew();
        }

        public void StopTimerInstance(Timers timer, IWatch watch)
        {
            // A null watch is ignored.
            if (watch == null)
                return;
            watch.Stop();
            var output = _output;
            // Reporting is skipped for the dummy factory, whose readings are always zero. A report
            // reads like "Battle: 12.345 ms".
            if (output != null && !(_watchFactory is DummyWatchFactory))
                output.LogDiagnostics($"{timer}: {watch.Elapsed.TotalMilliseconds:0.###} ms", false);
        }
    }
}
