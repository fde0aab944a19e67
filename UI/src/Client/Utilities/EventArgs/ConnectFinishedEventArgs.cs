/*
 * Event data holding a single success flag for a finished connect.
 */
using System;

namespace Client.Utilities.EventArgs
{
    public class ConnectFinishedEventArgs : System.EventArgs
    {
        public ConnectFinishedEventArgs(bool success)
        {
            Success = success;
        }

        public bool Success { get; private set; }
    }
}
