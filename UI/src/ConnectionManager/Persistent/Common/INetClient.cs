using System;
using SA.Shared.Protocol;

namespace ConnectionManager.Persistent.Common
{
    /// <summary>
    /// The persistent connection to the game server and the RPC protocol over it.
    /// </summary>
    public interface INetClient
    {
        event Action<NetClientStatus> StatusChanged;

        NetClientStatus Status { get; }

        /// <summary>
        /// The RPC protocol; null until the first connection is made.
        /// </summary>
        IProtocolProvider Protocol { get; }

        bool IsReconnecting { get; set; }

        bool IsForceReconnecting { get; set; }

        /// <summary>
        /// False once the client gave up (no connection left to restore).
        /// </summary>
        bool ClientValid { get; }

        /// <summary>
        /// Connects to "host:port" as the given profile.
        /// </summary>
        void ConnectToServer(string address, string clientId);

        void Disconnect();

        /// <summary>
        /// Starts a watch: unless ClearResponseTimeout comes first, the connection is declared dead
        /// after the given seconds.
        /// </summary>
        void SetResponseTimeout(float timeoutS);

        void ClearResponseTimeout();

        void SetSchedulerSettings(SchedulerSettings settings);

        void Dispose(bool disposing);
    }
}
