using System;
using Core.ErrorHandling;

namespace Game.NetworkLogic
{
    /// <summary>
    /// Turns a network error into the game's connection error: the error handler decides between
    /// a resync, a reload and a dialog.
    /// </summary>
    public class GameNetworkErrorsProcessor
    {
        public void Process(string source, Exception exception)
        {
            ConnectionFailedException.ReportError(ConnectionErrorType.Other, source + ": " + exception.Message);
        }
    }
}
