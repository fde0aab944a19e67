/*
 * Shorthand ILogger calls that log a plain string as the state, with event id 0.
 */
using System;
using Microsoft.Extensions.Logging;
using SA.Logging;

namespace SA.Network.Common
{
    public static class LoggerExtensions
    {
        public static void LogException(this ILogger logger, Exception exception, string message = null) =>
            LogException(logger, LogLevel.Error, exception, message);

        public static void LogDebug(this ILogger logger, string message)
            => logger.Log(LogLevel.Debug, 0, message, null, (s, exception) => s);


        /// <summary>
        /// The formatter joins message and exception text with no separator, so "Save failed" plus
        /// an exception gives "Save failedSystem.Exception: ...". A null message yields only the
        /// exception's ToString.
        /// </summary>
        public static void LogException(this ILogger logger, LogLevel logLevel, Exception exception, string message) =>
            logger.Log(
                logLevel,
                0,
                message,
                exception,
                (m, ex) => m + ex);
    }
}
