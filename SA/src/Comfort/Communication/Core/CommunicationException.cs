/*
 * Exception for communication failures, such as a bad object tag, optionally wrapping an inner
 * exception.
 */
using System;

namespace Comfort.Communication.Core
{
    public class CommunicationException : Exception
    {
        public CommunicationException(string message) : base(message)
        {
        }

        public CommunicationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
