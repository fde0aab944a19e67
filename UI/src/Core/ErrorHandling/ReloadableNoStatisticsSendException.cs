/*
 * A ReloadableException whose SendExternalReport override is empty, so it keeps the base class's
 * reloadable handling but drops any report the base would send through that method; each
 * constructor just forwards its arguments to the base.
 */
using System;

namespace Core.ErrorHandling
{
    public class ReloadableNoStatisticsSendException : ReloadableException
    {
        /// <summary>
        /// Chains to the five-argument overload, passing string.Empty as the stack trace.
        /// </summary>
        public ReloadableNoStatisticsSendException(GameErrorType type, string uniqueType, string failTitle, string message) :
            this(type, uniqueType, failTitle, message, string.Empty)
        {
        }

        public ReloadableNoStatisticsSendException(GameErrorType type, string uniqueType, string failTitle, string message, string stackTrace) : base(type, uniqueType, failTitle, message, stackTrace)
        {
        }

        public ReloadableNoStatisticsSendException(GameErrorType type, string failTitle, string failMessage) :
            base(type, failTitle, failMessage)
        {
        }

        public ReloadableNoStatisticsSendException(GameErrorType type, string failTitle, string failMessage, Exception innerException) :
            base(type, failTitle, failMessage, innerException)
        {
        }

        /// <summary>
        /// All five prepared values are accepted and ignored.
        /// </summary>
        protected override void SendExternalReport(string errorTypeString, string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace)
        {
            // Do nothing. This exception don't use to send report in online.
        }
    }
}
