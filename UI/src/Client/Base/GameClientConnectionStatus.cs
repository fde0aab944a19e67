/*
 * Tracks whether the connection is in a timeout state and logs each transition with the current
 * wrapper and the queue length. Repeated starts or repeated ends change nothing and log nothing.
 */
using System.Collections.Generic;
using MelveLia.UnityLogClient;
using SA.Shared.Logic.Commands.Results;

namespace Client.Base
{
    public class GameClientConnectionStatus
    {
        public GameClientConnectionStatus()
        {
        }

        public bool Timeouting { get; private set; }

        public void TimeoutingStart(RemoteWrapperBase current, Queue<RemoteWrapperBase> queue)
        {
            if (Timeouting)
                return;
            
            Timeouting = true;
            // The log string is built only when INFO logging is enabled.
            if (uLogger.CanSendLog(uLogLevel.INFO))
                uLogger.LogInfo($"Timeouting started, current: {current}, count: {queue.Count}");
        }
        public void TimeoutingEnd(RemoteWrapperBase current, Queue<RemoteWrapperBase> queue)
        {
            if (!Timeouting)
                return;
            
            if (uLogger.CanSendLog(uLogLevel.INFO))
                uLogger.LogInfo($"Timeouting finished, current: {current}, count: {queue.Count}");
            Timeouting = false;
        }
    }
}
