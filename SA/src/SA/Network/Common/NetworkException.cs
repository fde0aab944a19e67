/*
 * Exception carrying a message and, optionally, the inner exception that caused it.
 */
using System;

namespace SA.Network.Common
{
    public class NetworkException : Exception
    {
        public NetworkException(string message) : base(message)
        {
        }

        public NetworkException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
