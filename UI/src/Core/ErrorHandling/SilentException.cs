/*
 * Declares a typed game exception that passes every constructor argument unchanged to the base;
 * its only override sends the external report through the notify-error channel.
 */
using System;

namespace Core.ErrorHandling
{
    /// <summary>
    /// Same constructors as the reloadable exception, but it shows no dialog and reports through
    /// the notify channel.
    /// </summary>
    public class SilentException : BaseGameTypedException
    {
        public SilentException(GameErrorType type, string uniqueType, string failTitle, string failMessage) : base(type, uniqueType, failTitle, failMessage)
        {
        }

        public SilentException(GameErrorType type, string failTitle, string failMessage) : base(type, failTitle, failMessage)
        {
        }

        public SilentException(GameErrorType type, string failTitle, string failMessage, Exception innerException) : base(type, failTitle, failMessage, innerException)
        {
        }

        /// <summary>
        /// All five values, the stack trace included, are passed on as received; unlike the
        /// reloadable exception, nothing is appended to the trace or trimmed from it.
        /// </summary>
        protected override void SendExternalReport(string errorType, string errorName32Symbols, string errorMessage,
                                                   string innerExceptionMesage, string stackTrace)
        {
            ErrorReporter.SendNotifyError(errorType, errorName32Symbols, errorMessage, innerExceptionMesage, stackTrace);
        }
    }
}
