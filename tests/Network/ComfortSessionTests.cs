/*
 * Each test gets a fresh server and client. The constructor starts a loopback listener on a free
 * port and an accept thread that hands every socket to a ServerDispatcher. It also creates a
 * client from TcpClientFactory, with each side driven by its own TestScheduler. Connections and
 * status changes are put into BlockingCollections from the dispatcher threads, so the test thread
 * waits on them with a five-second limit instead of polling. Open connects and takes both
 * connection ends plus the Connected status. Dispose destroys the client, stops the listener and
 * stops both schedulers.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Comfort.Dispatching;
using Comfort.Net;
using ConnectionManager.Persistent.Common;
using Xunit;

namespace Tests.Network
{
    /// <summary>
    /// A client peer from TcpClientFactory and a ServerDispatcher on loopback: handshake, packets
    /// both ways, close packet and soft reconnect.
    /// </summary>
    public sealed class ComfortSessionTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        private readonly TestScheduler _clientScheduler = new TestScheduler();
        private readonly TestScheduler _serverScheduler = new TestScheduler();
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly ServerDispatcher _server;
        private readonly ITcpClient _client;
        /// <summary>
        /// Filled from the dispatcher and accept threads and taken on the test thread; TryTake
        /// blocks for up to Wait.
        /// </summary>
        private readonly BlockingCollection<IConnection> _serverConnections = new BlockingCollection<IConnection>();
        private readonly BlockingCollection<IConnection> _clientConnections = new BlockingCollection<IConnection>();
        private readonly BlockingCollection<Status> _statuses = new BlockingCollection<Status>();
        /// <summary>
        /// Written by the accept thread and read by the reconnect test to cut the link from the
        /// server side; volatile so the test thread sees the latest socket.
        /// </summary>
        private volatile Socket _lastServerSocket;

        public ComfortSessionTests()
        {
            // The server speaks first, as its communicator does (Validate): the client counts the
            // connection as made once that has come.
            _server = new ServerDispatcher(_serverScheduler, c => { Send(c, "first"); _serverConnections.Add(c); }, null);
            _listener.Start();
            // The loop ends only when AcceptSocket throws a SocketException, which stopping the
            // listener in Dispose causes. It is a background thread, so it cannot keep the process
            // alive.
            var acceptThread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var socket = _listener.AcceptSocket();
                        _lastServerSocket = socket;
                        _server.Accept(socket);
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true };
            acceptThread.Start();

            _client = TcpClientFactory.CreateClient(_clientScheduler, _clientConnections.Add, true, new TimeoutsConfig());
            _client.StatusChangedEvent += args => _statuses.Add(args.Status);
        }

        /// <summary>
        /// The listener was bound to port 0, so the port the system picked is read back after
        /// Start.
        /// </summary>
        private string Address => "127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port;

        private static BlockingCollection<string> Collect(IConnection connection)
        {
            var texts = new BlockingCollection<string>();
            // Each delivered segment is taken as one whole text, and all its bytes are reported
            // consumed. The asserts rely on every Send arriving as one segment.
            connection.Receiver = (ref ArraySegment<byte> segment) =>
            {
                texts.Add(Encoding.UTF8.GetString(segment.Array, segment.Offset, segment.Count));
                return segment.Count;
            };
            return texts;
        }

        private static void Send(IConnection connection, string text)
        {
            var segment = new ArraySegment<byte>(Encoding.UTF8.GetBytes(text));
            connection.Send(ref segment);
        }

        private (IConnection client, IConnection server) Open()
        {
            _client.Connect(Address, "profile-7", "game");
            // The server end appears only after the server callback has already sent "first" on
            // it.
            Assert.True(_serverConnections.TryTake(out var server, Wait));
            Assert.True(_clientConnections.TryTake(out var client, Wait));
            WaitForStatus(Status.Connected);
            return (client, server);
        }

        private void WaitForStatus(Status expected)
        {
            // Statuses other than the expected one are dropped. The wait fails only when no status
            // at all arrives within Wait, so the total wait can run longer than five seconds.
            while (_statuses.TryTake(out var status, Wait))
            {
                if (status == expected)
                    return;
            }
            Assert.Fail("status " + expected + " not reached, now " + _client.Status);
        }

        [Fact]
        public void HandshakeOpensOneConnectionThatCarriesPacketsBothWays()
        {
            var (client, server) = Open();
            // Both ends carry the same Id, and the server knows the profile id the client
            // connected with.
            Assert.Equal(server.Id, client.Id);
            Assert.Equal("profile-7", server.ProfileId);

            var atServer = Collect(server);
            var atClient = Collect(client);
            Send(client, "hello server");
            Send(server, "hello client");

            Assert.True(atServer.TryTake(out var text, Wait));
            Assert.Equal("hello server", text);
            // "first" comes before "hello client" because the server sent it on accept, before
            // Open returned.
            Assert.True(atClient.TryTake(out text, Wait));
            Assert.Equal("first", text);
            Assert.True(atClient.TryTake(out text, Wait));
            Assert.Equal("hello client", text);
        }

        [Fact]
        public void ServerCloseReachesTheClientWithItsErrorCode()
        {
            var (client, server) = Open();
            Collect(client);
            var closed = new BlockingCollection<ErrorCode>();
            client.ClosedEvent += args => closed.Add(args.ErrorCode);

            // The error code given to Close on the server is the one the client's ClosedEvent and
            // ErrorCode show.
            server.Close(ErrorCode.WrongVersion);

            Assert.True(closed.TryTake(out var code, Wait));
            Assert.Equal(ErrorCode.WrongVersion, code);
            WaitForStatus(Status.Disconnected);
            Assert.Equal(ErrorCode.WrongVersion, _client.ErrorCode);
        }

        [Fact]
        public void LostSocketIsReplacedAndTheSameConnectionGoesOn()
        {
            var (client, server) = Open();
            var atServer = Collect(server);
            Send(client, "before");
            Assert.True(atServer.TryTake(out var text, Wait));

            // Closing the server's socket under the connection drives the client through
            // Reconnecting back to Connected.
            _lastServerSocket.Close();
            WaitForStatus(Status.Reconnecting);
            WaitForStatus(Status.Connected);

            Send(client, "after");
            Assert.True(atServer.TryTake(out text, Wait));
            Assert.Equal("after", text);
            // The server's connection callback did not fire again, so "after" travelled on the
            // same server connection as "before".
            Assert.Equal(0, _serverConnections.Count);
        }

        [Fact]
        public void ClientIsConnectedOnceTheServersFirstPacketHasCome()
        {
            // This server's first packet comes well after its connect answer.
            var server = new ServerDispatcher(_serverScheduler, c => _serverScheduler.ScheduleExecution(() =>
            {
                Thread.Sleep(300);
                Send(c, "late first");
            }), null);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() => server.Accept(listener.AcceptSocket())) { IsBackground = true }.Start();
            var texts = new BlockingCollection<string>();
            var scheduler = new TestScheduler();
            // The callback replaces texts with the new connection's collection, so the status
            // handler counts what that connection has received.
            var client = TcpClientFactory.CreateClient(scheduler, c => texts = Collect(c), true, new TimeoutsConfig());
            var deliveredWhenConnected = new BlockingCollection<int>();
            client.StatusChangedEvent += args =>
            {
                if (args.Status == Status.Connected)
                    deliveredWhenConnected.Add(texts.Count);
            };

            client.Connect("127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port, "profile-8", "game");

            Assert.True(deliveredWhenConnected.TryTake(out var delivered, Wait));
            // A count of 1 shows Connected was raised only after "late first" arrived, not on the
            // connect answer.
            Assert.Equal(1, delivered);
            // These objects are not fixture fields, so Dispose would not release them.
            client.Destroy();
            listener.Stop();
            scheduler.Dispose();
        }

        public void Dispose()
        {
            _client.Destroy();
            _listener.Stop();
            _clientScheduler.Dispose();
            _serverScheduler.Dispose();
        }
    }
}
