/*
 * An abstract base holds the ErrorCode of a connection change, set once in its constructor, and
 * four sealed subclasses, ConnectionLostedEventArgs, ConnectionRestoredEventArgs,
 * ConnectionClosingEventArgs and ConnectionClosedEventArgs, add only a distinct type so handlers
 * can tell the events apart.
 */
using System;

namespace Comfort.Net
{
    public abstract class ConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Public readonly field, so handlers can read it but not change it.
        /// </summary>
        public readonly ErrorCode ErrorCode;

        protected ConnectionEventArgs(ErrorCode errorCode)
        {
            ErrorCode = errorCode;
        }
    }

    public sealed class ConnectionLostedEventArgs : ConnectionEventArgs
    {
        public ConnectionLostedEventArgs(ErrorCode errorCode) : base(errorCode)
        {
        }
    }

    public sealed class ConnectionRestoredEventArgs : ConnectionEventArgs
    {
        public ConnectionRestoredEventArgs(ErrorCode errorCode) : base(errorCode)
        {
        }
    }

    public sealed class ConnectionClosingEventArgs : ConnectionEventArgs
    {
        public ConnectionClosingEventArgs(ErrorCode errorCode) : base(errorCode)
        {
        }
    }

    public sealed class ConnectionClosedEventArgs : ConnectionEventArgs
    {
        public ConnectionClosedEventArgs(ErrorCode errorCode) : base(errorCode)
        {
        }
    }
}
