using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Comfort.Communication;
using Comfort.Dispatching;
using Comfort.Net;
using ConnectionManager.Persistent.Common;
using SA.Shared.Protocol;
using Xunit;

namespace Tests.Network
{
    /// <summary>
    /// A client and a server Communicator on one loopback Comfort connection: both validate each
    /// other's protocol, the server's handler is registered at the client, and a call made through
    /// the client's proxy is answered through its callback.
    /// </summary>
    public sealed class ComfortRpcTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        private readonly TestScheduler _clientScheduler = new TestScheduler();
        private readonly TestScheduler _serverScheduler = new TestScheduler();
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly ITcpClient _client;
        private readonly BlockingCollection<IConnection> _serverConnections = new BlockingCollection<IConnection>();
        private readonly BlockingCollection<IConnection> _clientConnections = new BlockingCollection<IConnection>();
        // The two sides build their registries from different categories, as the game client
        // (RPCFunction) and the server stand-in (RemoteProcedure) do; Validate must accept that.
        private readonly ICommunicator _serverCommunicator = CommunicatorFactory.Create(TypesRegistryFactory.CreateRegistry<RemoteProcedureAttribute>());
        private readonly ICommunicator _clientCommunicator = CommunicatorFactory.Create(TypesRegistryFactory.CreateRegistry<GERRPC.RPCFunctionAttribute>());

        public ComfortRpcTests()
        {
            // Each acceptor hands its connection to its communicator at once, as the game client's does,
            // so nothing the peer sends first is missed.
            var server = new ServerDispatcher(_serverScheduler, c => { _serverCommunicator.Connection = c; _serverConnections.Add(c); }, null);
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                        server.Accept(_listener.AcceptSocket());
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            _client = TcpClientFactory.CreateClient(_clientScheduler, c => { _clientCommunicator.Connection = c; _clientConnections.Add(c); }, true, new TimeoutsConfig());
        }

        [Fact]
        public void ValidatedClientGetsTheServersHandlerAndItsCallbackAnswer()
        {
            var errors = new ConcurrentQueue<Exception>();
            var serverCommunicator = _serverCommunicator;
            var clientCommunicator = _clientCommunicator;
            serverCommunicator.OnError += errors.Enqueue;
            serverCommunicator.Add(new Protocol.ValidateName((data, callback) => callback(new[] { (byte)(data[0] + 1), data[1] })));

            _client.Connect("127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port, "profile-1", "game");
            Assert.True(_serverConnections.TryTake(out var serverConnection, Wait));
            Assert.True(_clientConnections.TryTake(out var clientConnection, Wait));

            // The proxy appears once the server's Register has arrived.
            Protocol.ValidateName proxy = null;
            var deadline = DateTime.UtcNow + Wait;
            while (proxy == null && DateTime.UtcNow < deadline)
            {
                proxy = clientCommunicator.Get<Protocol.ValidateName>();
                if (proxy == null)
                    Thread.Sleep(10);
            }
            Assert.NotNull(proxy);

            var answers = new BlockingCollection<byte[]>();
            proxy(new byte[] { 41, 7 }, answers.Add);

            Assert.True(answers.TryTake(out var answer, Wait));
            Assert.Equal(new byte[] { 42, 7 }, answer);
            // Validate passed on both sides: neither closed the connection, the server saw no error.
            Assert.Same(serverConnection, serverCommunicator.Connection);
            Assert.Same(clientConnection, clientCommunicator.Connection);
            Assert.Empty(errors);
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
