/*
 * Logger factory that sends output to the Unity console. Each CreateLogger call returns a new
 * UnityLogger whatever the category, and AddProvider keeps only the last provider given.
 */
using SA.Network.Client;
using System;
using Microsoft.Extensions.Logging;

namespace SA.Network.Client
{
    public sealed class UnityLoggerFactory : ILoggerFactory {

        private ILoggerProvider _provider;

        public void Dispose()
        {
        }

        public ILogger CreateLogger(string categoryName)
        {
            return new UnityLogger();
        }

        public void AddProvider(ILoggerProvider provider)
        {
            _provider = provider;
        }
    }

    public sealed class UnityLogger : ILogger
    {
        public UnityLogger()
        {
        }

        /// <summary>
        /// Every entry, at any level, is written as a Unity warning prefixed with [Netty]. The text
        /// is the state's string form, because the formatter and exception are not applied.
        /// </summary>
        public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            UnityEngine.Debug.LogWarning($"[Netty] {state}");
        }

        /// <summary>
        /// Reports every level as enabled, so callers never skip building a message.
        /// </summary>
        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            return true;
        }

        /// <summary>
        /// Scopes are not tracked, and returning the shared no-op instance avoids an allocation per
        /// call.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state)
        {
            return EmptyDisposable.Instance;
        }

        private sealed class EmptyDisposable : IDisposable
        {
            public static readonly EmptyDisposable Instance = new EmptyDisposable();

            public void Dispose() { }
        }
    }
}
