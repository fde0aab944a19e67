/*
 * Event data carrying a verification result flag and a message.
 */
using System;

namespace Client.Utilities.EventArgs
{
    public class ClientVerifiedEventArgs : System.EventArgs
    {
        public ClientVerifiedEventArgs(bool result, string message)
        {
            Result = result;
            Message = message;
        }

        public bool Result { get; private set; }
        public string Message { get; private set; }
    }
}
