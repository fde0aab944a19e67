/*
 * Drives one TCP client connection through its Status states. It combines a connector that opens
 * sockets, a transport that carries bytes and a dispatcher built from a factory. Connect starts
 * the connector, and its socket result is moved onto the scheduler, where ConnectCallback opens
 * the transport and calls the dispatcher's Open or Reopen. The dispatcher reports back through the
 * nested accessor, which holds the shared ErrorCode and moves Status to Connected, Reconnecting or
 * Disconnected. Status changes made through the setter raise StatusChangedEvent with the previous
 * status.
 */
using Comfort.Dispatching;
using Comfort.Errors;
using Comfort.Net.Dispatching;
using Comfort.Net.Monitoring;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Comfort.Net.Tcp
{
    public sealed class TcpClientPeer : ITcpClient
    {
        private readonly IDispatchingScheduler _scheduler;
        private readonly TcpConnector _connector;
        private readonly TcpTransport _transport;
        private readonly bool _softReconnect;
        private readonly ClientDispatcher _dispatcher;
        private readonly TcpClientPeer.ClientPeerAccessor _accessor;
        
        private Status _status = Status.Disconnected;
        public ErrorCode ErrorCode { get { return _accessor.ErrorCode; } }

        public Status Status
        {
            get
            {
                return _status;
            }
            private set
            {
                if (_status == value)
                {
                    return;
                }

                // The args are built before _status changes so StatusOld keeps the previous value;
                // ErrorCode is read now, so callers set it before changing Status.
                var newValue = new StatusChangedEventArgs(ErrorCode, value, _status);

                _status = value;

                RaiseStatusChangedEvent(newValue);
            }
        }

        public Mode Mode
        {
            get
            {
                return Mode.Tcp;
            }
        }

        public bool ConnectionCached { get; private set; }

        /// <summary>
        /// Handlers sit in a plain list, so a handler added twice is invoked twice, and each remove
        /// takes out one occurrence.
        /// </summary>
        private readonly List<Action<StatusChangedEventArgs>> _statusActionsList = new List<Action<StatusChangedEventArgs>>();

        public event Action<StatusChangedEventArgs> StatusChangedEvent
        {
            add
            {
                _statusActionsList.Add(value);
            }

            remove
            {
                _statusActionsList.Remove(value);
            }
        }

        private void RaiseStatusChangedEvent(StatusChangedEventArgs args)
        {
            // Iterates a copy so a handler may subscribe or unsubscribe during the raise.
            foreach (var action in _statusActionsList.ToArray())
            {
                action.Invoke(args);
            }
        }

        public TcpClientPeer(
            IDispatchingScheduler scheduler,
            Func<IClientPeerAccessor, ClientDispatcher> factory,
            NetClientMonitor monitor,
            bool softReconnect)
        {
            _scheduler = scheduler;
            _connector = new TcpConnector(monitor);
            // The accessor must exist before the factory call that builds the dispatcher around
            // it, and the transport needs the dispatcher's TransportClosed, so these lines keep
            // this order.
            _accessor = new ClientPeerAccessor(this);
            _dispatcher = factory(_accessor);
            _transport = new TcpTransport(_dispatcher.TransportClosed);
            _softReconnect = softReconnect;
        }

        public void Connect(string connectionPoint, string profileId, string productId)
        {
            Connect(EndPointHelper.Parse(connectionPoint), profileId, productId);
        }

        public void Connect(IPEndPoint endPoint, string profileId, string productId)
        {
            // Zero timeouts make the connector retry with no time limit, so it stops only on its
            // failure count.
            Connect(endPoint, profileId, productId, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(0));
        }

        public void Connect(string connectionPoint, string profileId, string productId, TimeSpan connectTimeout, TimeSpan reconnectTimeout)
        {
            Connect(EndPointHelper.Parse(connectionPoint), profileId, productId, connectTimeout, reconnectTimeout);
        }

        public void Connect(IPEndPoint endPoint, string profileId, string productId, TimeSpan connectTimeout, TimeSpan reconnectTimeout)
        {
            // A connect starts only from Disconnected or ReconnectingTimeout; in any other state
            // the call does nothing.
            if (Status != Status.Disconnected && Status != Status.ReconnectingTimeout)
            {
                return;
            }

            _accessor.ErrorCode = ErrorCode.None;
            Status = Status.Connecting;
            // The connector calls back from a socket completion, so the result is queued on the
            // scheduler together with the ids captured here.
            _connector.Connect(endPoint, connectTimeout, reconnectTimeout, (socket) =>
            {
                _scheduler.ScheduleExecution(() => ConnectCallback(socket, profileId, productId));
            });
        }

        public void Reconnect()
        {
            _scheduler.ScheduleExecution(() =>
            {
                if (Status != Status.ReconnectingTimeout)
                {
                    return;
                }

                _accessor.ErrorCode = ErrorCode.None;
                Status = Status.Reconnecting;
                _connector.Reconnect();
            });
        }

        private void ConnectCallback(Socket socket, string profileId, string productId)
        {
            // A disconnect began while the connector was working, so the new socket is closed and
            // the pending Disconnecting ends as Disconnected.
            if (Status == Status.Disconnecting)
            {
                socket.SafeClose();
                Status = Status.Disconnected;
                return;
            }

            if (socket != null)
            {
                try
                {
                    _transport.Open(socket);
                }
                catch (SocketException ex)
                {
                    uLogger.Log($"Tcp open exception {ex}", uLogLevel.Warning);
                    // A failed open sets Disconnected, which leads to the final else below; the
                    // Disconnect called there then returns at once because the state is already
                    // Disconnected.
                    Status = Status.Disconnected;
                }
                
                if (Status == Status.Connecting)
                {
                    _dispatcher.Open(profileId, productId);
                }
                else if (Status == Status.Reconnecting)
                {
                    // With soft reconnect, the dispatcher's Reopen is used; otherwise Open runs
                    // again with the ids captured at Connect.
                    if (_softReconnect)
                    {
                        _dispatcher.Reopen();
                    }
                    else
                    {
                        _dispatcher.Open(profileId, productId);
                    }
                }
                else
                {
                    Disconnect();
                }
            }
            else
            {
                // A null socket means the connector gave up, so the peer waits in
                // ReconnectingTimeout with a Timeout code, from which Connect or Reconnect may
                // start again.
                _accessor.ErrorCode = ErrorCode.Timeout;
                Status = Status.ReconnectingTimeout;
            }
        }

        /// <summary>
        /// Runs on the scheduler. A peer already closing or closed is left alone. A closed
        /// dispatcher sends the peer straight to Disconnected; otherwise the peer enters
        /// Disconnecting and closes the dispatcher.
        /// </summary>
        public void Disconnect()
        {
            _scheduler.ScheduleExecution(() =>
            {
                if (Status == Status.Disconnecting || Status == Status.Disconnected)
                {
                    return;
                }
                if (_dispatcher.Closed)
                {
                    _accessor.ErrorCode = ErrorCode.Disconnected;
                    Status = Status.Disconnected;
                    return;
                }

                // An error code already set, for example by SetDisconnecting, is kept; only a
                // clean state is marked Disconnected.
                if (_accessor.ErrorCode == ErrorCode.None)
                {
                    _accessor.ErrorCode = ErrorCode.Disconnected;
                }
                Status = Status.Disconnecting;
                _dispatcher.Close();
            });
        }

        public void Destroy()
        {
            // Writes the field directly, so no StatusChangedEvent is raised for this change.
            _status = Status.Disconnected;
            _connector.Destroy();
            _dispatcher.Destroy();
        }

        private sealed class ClientPeerAccessor : IClientPeerAccessor
        {
            public ErrorCode ErrorCode { get; set; }
            private readonly TcpClientPeer _peer;

            internal ClientPeerAccessor(TcpClientPeer peer)
            {
                _peer = peer;
            }

            public IDispatchingScheduler Scheduler
            {
                get
                {
                    return _peer._scheduler;
                }
            }

            public Status Status
            {
                get
                {
                    return _peer.Status;
                }
            }

            public ITransport Transport
            {
                get
                {
                    return _peer._transport;
                }
            }

            public void SetConnected()
            {
                if (_peer.Status != Status.Connecting && _peer.Status != Status.Reconnecting)
                {
                    return;
                }

                // A successful connect marks the connection as cached, which IsReconnectAllowed
                // requires.
                _peer.ConnectionCached = true;
                _peer.Status = Status.Connected;
            }

            public void SetReconnecting()
            {
                // A pending disconnect wins over the reconnect; otherwise the connector retries
                // with its stored endpoint and reconnect timeout.
                if (_peer.Status == Status.Disconnecting)
                {
                    _peer.Status = Status.Disconnected;
                }
                else
                {
                    _peer.Status = Status.Reconnecting;
                    _peer._connector.Reconnect();
                }
            }

            public void SetDisconnecting(ConnectionClosingEventArgs args)
            {
                // The dispatcher's closing reason is stored first so Disconnect keeps it instead
                // of writing Disconnected.
                ErrorCode = args.ErrorCode;
                _peer.Disconnect();
            }

            public void SetDisconnected()
            {
                // A Timeout close keeps ConnectionCached so a later reconnect can still be
                // allowed; any other code clears it.
                if (ErrorCode != ErrorCode.Timeout)
                {
                    _peer.ConnectionCached = false;
                }
                _peer.Status = Status.Disconnected;
            }
        }
    }
}
