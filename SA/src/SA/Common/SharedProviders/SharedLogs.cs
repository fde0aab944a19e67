/*
 * Forwards shared-code log messages to the output set by Init. Each call first checks that an
 * output exists and that its level is enabled. Each method reads _output once into a local, so a
 * concurrent Init cannot swap it between the check and the write.
 */
using System;
using SA.Common.Logs;

namespace SA.Common.SharedProviders
{
    /// <summary>
    /// The log shared code writes to. Before Init, and for levels the output has disabled,
    /// messages are dropped.
    /// </summary>
    public sealed class SharedLogs
    {
        public static readonly SharedLogs Instance = new SharedLogs();

        private ISharedLogOutput _output;

        /// <summary>
        /// May be called again to replace the output, or with null to stop logging.
        /// </summary>
        public void Init(ISharedLogOutput output)
        {
            _output = output;
        }

        public void Log(string message)
        {
            var output = _output;
            // Log writes at debug level.
            if (output != null && output.IsDebugEnabled())
                output.Log(message);
        }

        public void Log(string message, object source)
        {
            var output = _output;
            // The source is passed as its ToString text; a null source is passed as null.
            if (output != null && output.IsDebugEnabled())
                output.Log(message, source?.ToString());
        }

        public void LogInfo(string message)
        {
            var output = _output;
            if (output != null && output.IsInfoEnabled())
                output.LogInfo(message);
        }

        public void LogInfo(string message, object source)
        {
            var output = _output;
            if (output != null && output.IsInfoEnabled())
                output.LogInfo(message, source?.ToString());
        }

        public void LogWarning(string message)
        {
            var output = _output;
            if (output != null && output.IsWarningEnabled())
                output.LogWarning(message);
        }

        public void LogWarning(string message, object source)
        {
            var output = _output;
            if (output != null && output.IsWarningEnabled())
                output.LogWarning(message, source?.ToString());
        }

        public void LogError(string message)
        {
            var output = _output;
            if (output != null && output.IsErrorEnabled())
                output.LogError(message);
        }

        public void LogError(string message, object source)
        {
            var output = _output;
            if (output != null && output.IsErrorEnabled())
                output.LogError(message, source?.ToString());
        }

        public void LogError(Exception exception)
        {
            var output = _output;
            // The exception goes to LogException whole, not converted to text.
            if (output != null && output.IsErrorEnabled())
                output.LogException(exception);
        }
    }
}
