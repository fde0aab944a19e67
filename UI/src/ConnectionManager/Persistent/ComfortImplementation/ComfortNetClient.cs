/*
 * ConnectToServer stores the address and client id, resets the attempt counters and calls Connect,
 * after which the peer drives everything through OnPeerStatusChanged. A successful connect resets
 * the counters and notifies the listener. A drop goes to OnPeerDisconnected, where the error code,
 * IsForceReconnecting, _wasConnected and the two counters choose between giving up, asking the
 * peer to reconnect, and connecting anew. Accepted connections are handed to the communicator that
 * Protocol wraps. A response timeout queued through INetClientQueue ends in the same GiveUp state
 * as a failed connect: NoConnection, ClientValid false, and both reconnect flags cleared.
 */
using System;
using Comfort.Communication;
using Comfort.Net;
using Comfort.Net.Dispatching;
using ConnectionManager.Persistent.Common;
using SA.Shared.Protocol;
using UnityEngine;

namespace ConnectionManager.Persistent.ComfortImplementation
{
    /// <summary>
    /// The game-server connection over the Comfort TCP stack: a TcpClientPeer driven by a Unity
    /// dispatching scheduler, and a communicator that carries the RPC protocol over whichever
    /// connection the peer currently holds. Status changes of the peer become NetClientStatus
    /// changes and listener calls. A dropped connection is reconnected (up to the in-game
    /// reconnect attempts), a failed first connect is retried (up to the login connect attempts),
    /// and a forced reconnect connects anew with IsReconnecting set, so that the listener resumes
    /// the session instead of starting one.
    /// </summary>
    public class ComfortNetClient : INetClient
    {
        /// <summary>
        /// The tag under which the one pending response timeout sits in the queue, so that it can
        /// be replaced or cleared by tag alone.
        /// </summary>
        private const string ResponseTimeoutTag = "NetClientResponseTimeout";

        private readonly NetClientSettings _settings;
        private readonly INetClientQueue _queue;
        private readonly BaseNetEventsListener _listener;
        private readonly DispatchingScheduler4Unity _scheduler;
        private readonly ICommunicator _communicator;
        private readonly ITcpClient _tcpClient;

        private string _address;
        private string _clientId;
        /// <summary>
        /// Set on the first successful connect. OnPeerDisconnected uses it to choose between
        /// counting login attempts and counting in-game reconnects.
        /// </summary>
        private bool _wasConnected;
        /// <summary>
        /// Counts Connect calls since the last success or the last ConnectToServer, and is compared
        /// with ConnectAttemptsOnLogin while _wasConnected is false.
        /// </summary>
        private int _connectAttempts;
        /// <summary>
        /// Counts reconnects since the last success, whether done by the peer or by a fresh
        /// Connect. It is compared with ReconnectAttemptsInGame.
        /// </summary>
        private int _reconnectAttempts;
        private bool _disposed;
        /// <summary>
        /// Only stored; it is read back through SchedulerSettings and changes nothing in sending.
        /// </summary>
        private SchedulerSettings _schedulerSettings;

        public event Action<NetClientStatus> StatusChanged;

        public ComfortNetClient(NetClientSettings settings, INetClientQueue queue, BaseNetEventsListener listener,
            MonoBehaviour updateBehaviour)
        {
            _settings = settings;
            _queue = queue;
            _listener = listener;
            ClientValid = true;
            Status = NetClientStatus.NoConnection;

            _scheduler = new DispatchingScheduler4Unity(updateBehaviour);
            // The communicator exists before the peer is created because the peer's accept
            // callback, OnConnectionAccepted, writes into it.
            _communicator = CommunicatorFactory.Create(TypesRegistryFactory.CreateRegistry<GERRPC.RPCFunctionAttribute>());
            _communicator.OnError += OnCommunicationError;
            _tcpClient = TcpClientFactory.CreateClient(_scheduler, OnConnectionAccepted, true, settings.Timeouts);
            _tcpClient.StatusChangedEvent += OnPeerStatusChanged;
        }

        public NetClientStatus Status { get; private set; }

        public IProtocolProvider Protocol { get; private set; }

        /// <summary>
        /// Connect reads this flag to report Reconnecting instead of Connecting. The reconnect
        /// paths set it and GiveUp clears it. A successful connect leaves it as it is.
        /// </summary>
        public bool IsReconnecting { get; set; }

        /// <summary>
        /// Only OnPeerDisconnected reads this. While it is set, every drop not caused by a wrong
        /// version or a server close connects anew, and no attempt limit is checked.
        /// </summary>
        public bool IsForceReconnecting { get; set; }

        public bool ClientValid { get; private set; }

        public SchedulerSettings SchedulerSettings
        {
            get { return _schedulerSettings; }
        }

        /// <summary>
        /// Resetting the counters and ClientValid lets an instance that gave up be started again.
        /// </summary>
        public void ConnectToServer(string address, string clientId)
        {
            _address = address;
            _clientId = clientId;
            _connectAttempts = 0;
            _reconnectAttempts = 0;
            ClientValid = true;
            Connect();
        }

        private void Connect()
        {
            _connectAttempts++;
            SetStatus(IsReconnecting ? NetClientStatus.Reconnecting : NetClientStatus.Connecting);
            _tcpClient.Connect(_address, _clientId, _settings.SharedLogicVersion);
        }

        public void Disconnect()
        {
            _tcpClient.Disconnect();
        }

        public void SetResponseTimeout(float timeoutS)
        {
            // Clearing first keeps at most one timeout pending, so each call restarts the
            // countdown. A value of zero or less falls back to the default, so
            // SetResponseTimeout(0) waits DefaultResponseTimeoutS.
            _queue.ClearAllWithTag(ResponseTimeoutTag);
            _queue.EnqueueTimeout(ResponseTimeoutTag, OnResponseTimeout, timeoutS > 0f ? timeoutS : _settings.DefaultResponseTimeoutS);
        }

        public void ClearResponseTimeout()
        {
            _queue.ClearAllWithTag(ResponseTimeoutTag);
        }

        /// <summary>
        /// Kept for the debug panel; the Unity scheduler sends without added lag.
        /// </summary>
        public void SetSchedulerSettings(SchedulerSettings settings)
        {
            _schedulerSettings = settings;
        }

        /// <summary>
        /// Runs only once; later calls return at the guard. The handlers are detached before the
        /// peer is destroyed, so no retry logic runs during teardown. _disposed also makes
        /// OnPeerStatusChanged and OnResponseTimeout return if they are still called.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            ClearResponseTimeout();
            _tcpClient.StatusChangedEvent -= OnPeerStatusChanged;
            _communicator.OnError -= OnCommunicationError;
            _tcpClient.Destroy();
            _communicator.Connection = null;
            ClientValid = false;
            StatusChanged = null;
        }

        /// <summary>
        /// Each accepted connection replaces the communicator's connection. The provider is built
        /// only once, so Protocol stays the same object across reconnects and works over the newest
        /// connection.
        /// </summary>
        private void OnConnectionAccepted(IConnection connection)
        {
            _communicator.Connection = connection;
            if (Protocol == null)
            {
                Protocol = new ComfortProtocolProvider(_communicator);
            }
        }

        private void OnPeerStatusChanged(StatusChangedEventArgs args)
        {
            if (_disposed)
            {
                return;
            }

            // Any success, first or resumed, clears both counters and restores ClientValid, so a
            // later drop gets the full reconnect budget again.
            if (args.IsConnectedEvent() || args.IsReconnectedEvent())
            {
                _wasConnected = true;
                _connectAttempts = 0;
                _reconnectAttempts = 0;
                ClientValid = true;
                SetStatus(NetClientStatus.Connected);
                // IsReconnecting is not cleared here, so it is still set while OnConnectInternal
                // runs after a resume.
                _listener.OnConnectInternal();
                return;
            }

            // The peer is retrying by itself, so the counters are left alone and nothing connects
            // from here.
            if (args.IsReconnectingEvent())
            {
                IsReconnecting = true;
                SetStatus(NetClientStatus.Reconnecting);
                return;
            }

            // Any status not handled above is ignored.
            if (args.Status == Comfort.Net.Status.ReconnectingTimeout || args.Status == Comfort.Net.Status.Disconnected)
            {
                OnPeerDisconnected(args.ErrorCode);
            }
        }

        private void OnPeerDisconnected(ErrorCode errorCode)
        {
            // The listener always hears the close first, even when nothing else follows.
            _listener.OnConnectionClose();

            // After giving up, a disconnect only closes; nothing connects again until
            // ConnectToServer.
            if (!ClientValid)
            {
                return;
            }

            if (errorCode == ErrorCode.WrongVersion)
            {
                GiveUp();
                _listener.VersionMissmatch();
                return;
            }

            if (errorCode == ErrorCode.ClosedByServer)
            {
                GiveUp();
                _listener.ClosedByServer();
                return;
            }

            // A reconnect asked for by the game: connect anew and resume the session.
            if (IsForceReconnecting)
            {
                IsReconnecting = true;
                Connect();
                return;
            }

            if (!_wasConnected)
            {
                // Max(1, ...) allows at least one try. With ConnectAttemptsOnLogin = 3,
                // ConnectToServer makes attempt 1, and the drops after it allow attempts 2 and 3
                // (1 < 3, 2 < 3). The third drop finds 3 < 3 false and gives up with
                // ServerUnavailable.
                if (_connectAttempts < Math.Max(1, _settings.ConnectAttemptsOnLogin))
                {
                    Connect();
                    return;
                }

                GiveUp();
                _listener.ServerUnavailable();
                return;
            }

            // The peer's own reconnect is preferred when it allows one. With
            // ReconnectAttemptsInGame = 2, two drops in a row are retried and the third gives up,
            // unless a success resets the counter in between.
            if (_reconnectAttempts < _settings.ReconnectAttemptsInGame && _tcpClient.IsReconnectAllowed())
            {
                _reconnectAttempts++;
                IsReconnecting = true;
                SetStatus(NetClientStatus.Reconnecting);
                _tcpClient.Reconnect();
                return;
            }

            // When the peer refuses to reconnect, a fresh Connect is made instead, and it is
            // charged to the same in-game budget.
            if (_reconnectAttempts < _settings.ReconnectAttemptsInGame)
            {
                _reconnectAttempts++;
                IsReconnecting = true;
                Connect();
                return;
            }

            GiveUp();
            _listener.ServerUnavailable();
        }

        private void OnResponseTimeout()
        {
            if (_disposed)
            {
                return;
            }

            uLogger.Log("Game server response timed out", uLogLevel.Warning, "ClientServer");
            GiveUp();
            // GiveUp runs before Disconnect. So if the peer then reports Disconnected,
            // OnPeerDisconnected finds ClientValid false and only closes, without retrying.
            _tcpClient.Disconnect();
            _listener.ServerUnavailable();
        }

        private void OnCommunicationError(Exception exception)
        {
            uLogger.Log("Communication error: " + exception, uLogLevel.Error, "ClientServer");
        }

        private void GiveUp()
        {
            // The shared end state for every failure path. It also clears a pending response
            // timeout, so that timeout cannot fire a second ServerUnavailable.
            ClearResponseTimeout();
            ClientValid = false;
            IsReconnecting = false;
            IsForceReconnecting = false;
            SetStatus(NetClientStatus.NoConnection);
        }

        private void SetStatus(NetClientStatus status)
        {
            // Setting the same status twice raises nothing, so subscribers see only real
            // transitions.
            if (Status == status)
            {
                return;
            }

            Status = status;
            // The handler is read into a local once, so it is the same delegate that is checked
            // and then invoked.
            var handler = StatusChanged;
            if (handler != null)
            {
                handler(status);
            }
        }
    }
}
