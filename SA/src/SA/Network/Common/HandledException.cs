/*
 * Exception type that can wrap an inner exception without a message of its own.
 */
using System;

namespace SA.Network.Common
{
    public class HandledException : Exception
    {
        public HandledException()
        {

        }

        public HandledException(Exception inner): base(null, inner)
        {
        }
    }
}
