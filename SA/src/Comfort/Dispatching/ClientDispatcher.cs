using System;
using System.IO;
using Comfort.Net;
using Comfort.Net.Dispatching;
using Comfort.Net.Monitoring;
using Comfort.Net.Tcp;
using ConnectionManager.Persistent.Common;

namespace Comfort.Dispatching
{
    /// <summary>
    /// The client end of a session. On each new socket it sends the connect (Open) or reconnect
    /// (Reopen) request of the Handshake, then carries the connection over the socket and drives
    /// the peer's status. All of its work runs on the peer's scheduler.
    /// </summary>
    public sealed class ClientDispatcher
    {
        private readonly IClientPeerAccessor _peer;
        private readonly ConnectionAcceptor _acceptor;
        private readonly NetClientMonitor _monitor;
        private readonly TimeoutsConfig _config;

        private Connection.Context _context;
        private long _sessionId;
        private TransportLink _link;
        private HandshakeReader _handshake;
        private Connection.Context _connecting;
        private DateTime _handshakeDeadline;
        private bool _rejected;
        private string _profileId;
        private string _productId;

        public ClientDispatcher(IClientPeerAccessor peer, ConnectionAcceptor acceptor, NetClientMonitor monitor, TimeoutsConfig config)
        {
            _peer = peer;
            _acceptor = acceptor;
            _monitor = monitor;
            _config = config;
            _peer.Scheduler.ReceiveAction = Deliver;
            _peer.Scheduler.PingAction = Tick;
        }

        /// <summary>
        /// True while no session exists, so closing needs no close packet.
        /// </summary>
        public bool Closed
        {
            get { return _context == null; }
        }

        public void Open(string profileId, string productId)
        {
            _profileId = profileId;
            _productId = productId;
            var request = Handshake.Build(writer =>
            {
                writer.Write(Handshake.ConnectKind);
                writer.Write(Handshake.TransportEdition);
                writer.Write(Connection.Edition);
                writer.Write(profileId ?? string.Empty);
                writer.Write(productId ?? string.Empty);
            });
            StartHandshake(request, OnConnectAnswer);
        }

        /// <summary>
        /// Resumes the session on a new socket. Without a session it opens a new one instead.
        /// </summary>
        public void Reopen()
        {
            var context = _context;
            if (context == null || context.State == ConnectionState.Closed)
            {
                Open(_profileId, _productId);
                return;
            }
            var request = Handshake.Build(writer =>
            {
                writer.Write(Handshake.ReconnectKind);
                writer.Write(context.Connection.Id);
                writer.Write(_sessionId);
                writer.Write(context.ReceiveBuffer.Received);
            });
            StartHandshake(request, OnReconnectAnswer);
        }

        public void Close()
        {
            var context = _context;
            var link = _link;
            if (context == null || link == null)
            {
                if (context != null)
                    context.Close(_peer.ErrorCode);
                _peer.Transport.Close();
                return;
            }
            context.Close(_peer.ErrorCode);
            link.CloseWhenAllSent();
        }

        /// <summary>
        /// Called by the transport, on any thread, when its socket is gone.
        /// </summary>
        public void TransportClosed()
        {
            _peer.Scheduler.ScheduleExecution(OnTransportClosed);
        }

        public void Destroy()
        {
            StopLink();
            _peer.Scheduler.PingAction = null;
            _peer.Scheduler.ReceiveAction = null;
            _peer.Transport.Destroy();
            var context = _context;
            _context = null;
            if (context != null)
                context.SetClosed(ErrorCode.Destroyed);
        }

        private void StartHandshake(byte[] request, Action<BinaryReader, ArraySegment<byte>> onAnswer)
        {
            StopLink();
            _rejected = false;
            _handshakeDeadline = DateTime.UtcNow.AddSeconds(_config != null ? _config.HandshakeTimeoutS : 10f);
            var handshake = new HandshakeReader(_peer.Transport, (reader, rest) =>
            {
                // The rest is copied, the reader's buffer is not reused after this call.
                var restCopy = new ArraySegment<byte>(rest.ToArray());
                _peer.Scheduler.ScheduleExecution(() => onAnswer(reader, restCopy));
            });
            _handshake = handshake;
            handshake.Start();
            Handshake.Send(_peer.Transport, request);
        }

        private void OnConnectAnswer(BinaryReader reader, ArraySegment<byte> rest)
        {
            _handshake = null;
            var code = (ErrorCode)reader.ReadByte();
            if (code != ErrorCode.None)
            {
                Reject(code);
                return;
            }
            var response = ConnectResponse.Load(reader);

            // A new session replaces a lost one; the old connection is closed for good.
            var previous = _context;
            if (previous != null)
                previous.SetClosed(ErrorCode.Disconnected);

            var context = new Connection.Context(_monitor.ConnectionPerformance, response.ConnectionId, _profileId);
            context.SetClosingCallback(_peer.SetDisconnecting);
            _context = context;
            _sessionId = response.SessionResponse.SessionId;
            context.ReceiveBuffer.Write(ref rest);
            StartLink(context);

            _acceptor(context.Connection);
            // The server's first packets (its communicator's Validate and Register) follow the
            // answer, with it or a little later; the connection counts as made once they have been
            // delivered, so that the server's calls are known (Deliver).
            _connecting = context;
            Deliver();
        }

        private void OnReconnectAnswer(BinaryReader reader, ArraySegment<byte> rest)
        {
            _handshake = null;
            var code = (ErrorCode)reader.ReadByte();
            var context = _context;
            if (code != ErrorCode.None || context == null)
            {
                // The server no longer holds the session: it ends here.
                Reject(code != ErrorCode.None ? code : ErrorCode.CacheMiss);
                return;
            }
            var response = ReconnectResponse.Load(reader);
            context.ReceiveBuffer.Unlock();
            // Whatever the server did not get is sent again.
            context.SendBuffer.Unlock(response.Received);
            context.ReceiveBuffer.Write(ref rest);
            StartLink(context);
            _peer.SetConnected();
        }

        private void Reject(ErrorCode code)
        {
            _rejected = true;
            _peer.ErrorCode = code;
            var context = _context;
            if (context != null)
                context.SetClosed(code);
            _peer.Transport.Close();
        }

        private void StartLink(Connection.Context context)
        {
            var link = new TransportLink(_peer.Transport, context, _peer.Scheduler.TryReceive);
            _link = link;
            link.Start();
            _peer.Scheduler.TryReceive();
        }

        private void StopLink()
        {
            var link = _link;
            _link = null;
            if (link != null)
                link.Stop();
            var handshake = _handshake;
            _handshake = null;
            if (handshake != null)
                handshake.Cancel();
            _connecting = null;
        }

        private void Deliver()
        {
            // Bytes that have arrived by now are delivered by this pass.
            var connecting = _connecting;
            var arrived = connecting != null && connecting.ReceiveBuffer.Received > 0;
            var link = _link;
            if (link != null)
                link.Deliver();
            if (!arrived)
                return;
            _connecting = null;
            // The first packets may have closed the connection (a protocol mismatch, for one);
            // the peer then goes on to Disconnected instead.
            if (connecting.State == ConnectionState.Opened)
                _peer.SetConnected();
        }

        private void Tick()
        {
            if (_handshake != null || _connecting != null)
            {
                if (DateTime.UtcNow > _handshakeDeadline)
                    _peer.Transport.Close();
                return;
            }
            var context = _context;
            if (_link != null && context != null)
                context.SendPing();
        }

        private void OnTransportClosed()
        {
            // Packets that came in before the socket went are handled first; a close packet
            // among them ends the session here.
            var link = _link;
            if (link != null)
                link.Deliver();
            StopLink();
            var context = _context;
            switch (_peer.Status)
            {
                case Status.Connected:
                    if (context == null || context.State == ConnectionState.Closing || context.State == ConnectionState.Closed)
                    {
                        _context = null;
                        _peer.SetDisconnected();
                        break;
                    }
                    // The session survives the socket: it waits for a reconnect.
                    context.SenderUnset(ErrorCode.Timeout);
                    _peer.SetReconnecting();
                    break;
                case Status.Connecting:
                case Status.Reconnecting:
                    if (_rejected)
                    {
                        _context = null;
                        _peer.SetDisconnected();
                    }
                    else
                    {
                        _peer.ErrorCode = ErrorCode.Timeout;
                        _peer.SetReconnecting();
                    }
                    break;
                case Status.Disconnecting:
                    if (context != null)
                        context.SetClosed(_peer.ErrorCode);
                    _context = null;
                    _peer.SetDisconnected();
                    break;
            }
        }
    }
}
