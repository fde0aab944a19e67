/*
 * Adapts Microsoft ILogger calls onto the project's LoggerBase. It drops entries below a fixed
 * minimum level and maps the six standard levels onto four write methods. Scopes are accepted but
 * have no effect.
 */
using System;
using SA.Logging;
using Microsoft.Extensions.Logging;


namespace SA.Network.Common
{
    public sealed class SharedLogger : ILogger
    {
        private readonly LoggerBase _logger;
        private readonly LogLevel _logLevel;

        public SharedLogger(LoggerBase logger, LogLevel logLevel)
        {
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));

            _logger = logger;
            _logLevel = logLevel;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            // The level check runs before the formatter check, so a disabled call with a null
            // formatter returns quietly instead of throwing.
            if (!IsEnabled(logLevel))
                return;

            if (formatter == null)
                throw new ArgumentNullException(nameof(formatter));

            var message = formatter(state, exception);

            // Trace and Debug both go to plain Write, and Error and Critical both go to
            // WriteError.
            switch (logLevel)
            {
                case LogLevel.Trace:
                    _logger.Write(message);
                    break;
                case LogLevel.Debug:
                    _logger.Write(message);
                    break;
                case LogLevel.Information:
                    _logger.WriteInformation(message);
                    break;
                case LogLevel.Warning:
                    _logger.WriteWarning(message);
                    break;
                case LogLevel.Error:
                    _logger.WriteError(message);
                    break;
                case LogLevel.Critical:
                    _logger.WriteError(message);
                    break;
                // Reached only by a numeric value outside the named levels, for example
                // (LogLevel)7, which passes IsEnabled because it is above any threshold. The
                // message itself is then not written; only the level is reported.
                default:
                    _logger.WriteError($"Unsupported {nameof(LogLevel)}: {logLevel}");
                    break;
            }
        }

        /// <summary>
        /// With a Warning threshold, Information (2) is below Warning (3) and is dropped, while
        /// Error (4) passes. None is always off, so a threshold of None disables everything.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None && logLevel >= _logLevel;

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
