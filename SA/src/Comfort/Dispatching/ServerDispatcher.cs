using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Comfort.Common;
using Comfort.Net;
using Comfort.Net.Dispatching;
using Comfort.Net.Monitoring;
using Comfort.Net.Tcp;
using ConnectionManager.Persistent.Common;

namespace Comfort.Dispatching
{
    /// <summary>
    /// The server end of the Handshake, for accepted sockets. A connect request opens a new
    /// connection and hands it to the acceptor; a reconnect request resumes a lost one on the new
    /// socket. A lost connection waits for its client until it is closed. Delivery to receivers
    /// runs on the scheduler.
    /// </summary>
    public sealed class ServerDispatcher
    {
        private readonly IDispatchingScheduler _scheduler;
        private readonly ConnectionAcceptor _acceptor;
        private readonly NetClientMonitor _monitor;
        private readonly Func<string, string, SessionResponse> _sessionFactory;
        private readonly Dictionary<long, Session> _sessions = new Dictionary<long, Session>();
        private readonly Indexer _connectionIds = new Indexer();

        /// <summary>
        /// sessionFactory gives the session id and start data for (profileId, productId); without
        /// it the session id is the connection id and there is no data.
        /// </summary>
        public ServerDispatcher(IDispatchingScheduler scheduler, ConnectionAcceptor acceptor, NetClientMonitor monitor,
            Func<string, string, SessionResponse> sessionFactory = null)
        {
            _scheduler = scheduler;
            _acceptor = acceptor;
            _monitor = monitor ?? NetClientMonitor.None();
            _sessionFactory = sessionFactory;
        }

        public void Accept(Socket socket)
        {
            var channel = new Channel(this);
            channel.Open(socket);
        }

        private sealed class Session
        {
            internal Connection.Context Context;
            internal long SessionId;
            internal Channel Channel;
        }

        /// <summary>
        /// One accepted socket: first the handshake, then the link of its session.
        /// </summary>
        private sealed class Channel
        {
            private readonly ServerDispatcher _owner;
            private readonly TcpTransport _transport;
            private Session _session;
            private TransportLink _link;

            internal Channel(ServerDispatcher owner)
            {
                _owner = owner;
                _transport = new TcpTransport(() => _owner._scheduler.ScheduleExecution(OnTransportClosed));
            }

            internal void Open(Socket socket)
            {
                _transport.Open(socket);
                new HandshakeReader(_transport, (reader, rest) =>
                {
                    var restCopy = new ArraySegment<byte>(rest.ToArray());
                    _owner._scheduler.ScheduleExecution(() => OnRequest(reader, restCopy));
                }).Start();
            }

            private void OnRequest(BinaryReader reader, ArraySegment<byte> rest)
            {
                try
                {
                    switch (reader.ReadByte())
                    {
                        case Handshake.ConnectKind:
                            OnConnect(reader, rest);
                            break;
                        case Handshake.ReconnectKind:
                            OnReconnect(reader, rest);
                            break;
                        default:
                            Refuse(ErrorCode.BadPacket);
                            break;
                    }
                }
                catch (EndOfStreamException)
                {
                    Refuse(ErrorCode.BadPacket);
                }
            }

            private void OnConnect(BinaryReader reader, ArraySegment<byte> rest)
            {
                var transportEdition = reader.ReadString();
                var connectionEdition = reader.ReadString();
                var profileId = reader.ReadString();
                var productId = reader.ReadString();
                if (transportEdition != Handshake.TransportEdition || connectionEdition != Connection.Edition)
                {
                    Refuse(ErrorCode.WrongVersion);
                    return;
                }

                var connectionId = _owner._connectionIds.Increment();
                var sessionResponse = _owner._sessionFactory != null
                    ? _owner._sessionFactory(profileId, productId)
                    : new SessionResponse(connectionId, null);
                var session = new Session
                {
                    Context = new Connection.Context(_owner._monitor.ConnectionPerformance, connectionId, profileId),
                    SessionId = sessionResponse.SessionId,
                    Channel = this,
                };
                session.Context.SetClosingCallback(args =>
                {
                    var channel = session.Channel;
                    if (channel != null)
                        channel.CloseWhenAllSent();
                });
                session.Context.Connection.ClosedEvent += args => Forget(session);
                lock (_owner._sessions)
                    _owner._sessions[connectionId] = session;

                // The acceptor puts its first packets (the communicator's Validate and Register) in the session's send
                // buffer before the client hears it is connected, so that they follow the answer at once.
                _owner._acceptor(session.Context.Connection);
                Answer(writer => new ConnectResponse(connectionId, sessionResponse).Save(writer));
                Attach(session, rest);
            }

            private void OnReconnect(BinaryReader reader, ArraySegment<byte> rest)
            {
                var connectionId = reader.ReadInt64();
                var sessionId = reader.ReadInt64();
                var received = reader.ReadUInt64();
                Session session;
                lock (_owner._sessions)
                    _owner._sessions.TryGetValue(connectionId, out session);
                if (session == null || session.SessionId != sessionId || session.Context.State == ConnectionState.Closed)
                {
                    Refuse(ErrorCode.CacheMiss);
                    return;
                }

                // The socket the session had before is dropped without touching the session.
                var previous = session.Channel;
                session.Channel = this;
                if (previous != null && previous != this)
                    previous.Detach();

                var context = session.Context;
                Answer(writer => new ReconnectResponse { Received = context.ReceiveBuffer.Received }.Save(writer));
                context.ReceiveBuffer.Unlock();
                context.SendBuffer.Unlock(received);
                Attach(session, rest);
            }

            private void Answer(Action<BinaryWriter> write)
            {
                Handshake.Send(_transport, Handshake.Build(writer =>
                {
                    writer.Write((byte)ErrorCode.None);
                    write(writer);
                }));
            }

            private void Refuse(ErrorCode code)
            {
                // The socket is closed once the answer has gone out.
                if (!Handshake.Send(_transport, Handshake.Build(writer => writer.Write((byte)code)), _transport.Close))
                    _transport.Close();
            }

            private void Attach(Session session, ArraySegment<byte> rest)
            {
                _session = session;
                session.Context.ReceiveBuffer.Write(ref rest);
                TransportLink link = null;
                link = new TransportLink(_transport, session.Context, () => _owner._scheduler.ScheduleExecution(link.Deliver));
                _link = link;
                link.Start();
                _owner._scheduler.ScheduleExecution(link.Deliver);
            }

            /// <summary>
            /// Leaves the session to another channel and closes this socket.
            /// </summary>
            internal void Detach()
            {
                _session = null;
                var link = _link;
                _link = null;
                if (link != null)
                    link.Stop();
                _transport.Close();
            }

            /// <summary>
            /// The close packet goes out before the socket is closed.
            /// </summary>
            private void CloseWhenAllSent()
            {
                var link = _link;
                if (link != null)
                    link.CloseWhenAllSent();
                else
                    _transport.Close();
            }

            private void OnTransportClosed()
            {
                var link = _link;
                _link = null;
                if (link != null)
                {
                    // Packets that came in before the socket went are handled first.
                    link.Deliver();
                    link.Stop();
                }
                var session = _session;
                _session = null;
                if (session == null || session.Channel != this)
                    return;
                session.Channel = null;
                if (session.Context.State == ConnectionState.Opened)
                    session.Context.SenderUnset(ErrorCode.Timeout);
                else
                    session.Context.SetClosed(ErrorCode.Disconnected);
            }

            private void Forget(Session session)
            {
                lock (_owner._sessions)
                    _owner._sessions.Remove(session.Context.Connection.Id);
            }
        }
    }
}
