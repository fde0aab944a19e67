/*
 * Starts a LoopbackServer on a free loopback port whose receivers answer Attach. It connects a
 * NetworkClient that has no receivers of its own, sends an Attach and awaits the typed answer. The
 * server wires up by hand a NetworkResponseManager handed to each Communication and to the
 * MainReceiver, a CommunicationManager that gives each new channel a sequential id, and a
 * Processor. It uses the same FrameCodec as the client, so both ends frame and decode alike. Every
 * wait is raced against a five-second delay, so a lost message fails the test instead of hanging
 * it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using DotNetty.Transport.Bootstrapping;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using SA.Messenger.Client;
using SA.Messenger.Common;
using SA.Messenger.Models;
using SA.Network;
using SA.Network.Abstract;
using SA.Network.Client;
using SA.Network.Common;
using SA.Network.Framing;
using SA.Network.Receivers;
using SA.Network.Receivers.Abstract;
using SA.Network.Serialization;
using SA.Shared.Protocol;
using Xunit;

namespace Tests.Network
{
    /// <summary>
    /// A NetworkClient and a server peer built from the same pipeline, codec and receivers:
    /// a request goes out wrapped with its response id and its answer comes back to the caller.
    /// </summary>
    public sealed class MessengerLoopbackTests
    {
        [Fact]
        public async Task RequestIsAnsweredThroughItsResponseId()
        {
            var logger = NullLogger.Instance;
            using (var server = new LoopbackServer(new AttachAnsweringFactory(), logger))
            {
                var port = await server.StartAsync();
                var connected = new TaskCompletionSource<bool>();
                // The same ConcurrencyConfig arguments as the server's Processor.
                var clientFactory = new ClientFactory(new PeerConfig(new ConcurrencyConfig(1, TaskScheduler.Default, 4)));
                using (var client = new NetworkClient("127.0.0.1", (ushort)port, CreateCodec(), () => new NoReceiverFactory(),
                           clientFactory, "test"))
                {
                    client.ConnectedEvent += () => connected.TrySetResult(true);
                    await client.Connect(CancellationToken.None);
                    // Connect returning is not counted as enough; the test also waits for
                    // ConnectedEvent.
                    Assert.True(await Task.WhenAny(connected.Task, Task.Delay(5000)) == connected.Task);

                    // The task completes when the answer carrying this request's response id comes
                    // back. It is raced below before being awaited, so the wait is bounded.
                    var send = client.Send(new ClientToFrontendProtocol.Attach { ProfileId = "77" });
                    Assert.True(await Task.WhenAny(send, Task.Delay(5000)) == send);

                    var result = await send;
                    Assert.True(result.Success);
                    // The server keys its answer by ProfileId parsed as a long, so "77" becomes
                    // key 77. This shows the server read the client's request.
                    Assert.True(result.Data.ContactDetailsWithStatus.FriendsOnlineStatus[77]);
                    await client.Disconnect();
                }
            }
        }

        private static SA.Network.Framing.Abstract.IDataCodec CreateCodec()
        {
            return DataCodecFactory.Create(() => new MessengerCodec(), new GameClientProtocolContract());
        }

        /// <summary>
        /// Answers Attach synchronously, with the sender's profile id marked online. long.Parse
        /// throws if ProfileId is not a number.
        /// </summary>
        private sealed class AttachReceiver :
            ISyncReceiverWithResponse<ClientToFrontendProtocol.Attach, ClientToFrontendProtocol.AttachResponse>, IReceiver
        {
            public ClientToFrontendProtocol.AttachResponse Receive(ClientToFrontendProtocol.Attach message)
            {
                return new ClientToFrontendProtocol.AttachResponse
                {
                    ContactDetailsWithStatus = new ContactDetailsWithStatus
                    {
                        FriendsOnlineStatus = new Dictionary<long, bool> { { long.Parse(message.ProfileId), true } }
                    }
                };
            }
        }

        private sealed class AttachAnsweringFactory : ReceiverFactoryBase
        {
            public override INetworkReceiver GetReceiver(Communication communication)
            {
                // CreateContextedMap from the base class maps the message type to AttachReceiver,
                // and DispatchingReceiver routes incoming messages through that map.
                return new DispatchingReceiver(CreateContextedMap(new AttachReceiver()));
            }
        }

        private sealed class NoReceiverFactory : ReceiverFactoryBase
        {
            public override INetworkReceiver GetReceiver(Communication communication)
            {
                // The map is empty, so the client handles no incoming message types itself. The
                // Attach answer still reaches it, matched by response id.
                return new DispatchingReceiver(new Dictionary<Type, INetworkReceiver>());
            }
        }

        private sealed class LoopbackServer : DotNettyPeer<ServerBootstrap, IServerChannel>
        {
            private IChannel _channel;

            public LoopbackServer(IReceiverFactory receiverFactory, ILogger logger)
                : base(new ServerBootstrap(), logger, new MultithreadEventLoopGroup(1))
            {
                // One NetworkResponseManager goes to every Communication and to the MainReceiver.
                var responseManager = new NetworkResponseManager(new SequentalInt64Generator());
                var ids = new SequentalInt32Generator();
                var communicationManager = new CommunicationManager(
                    context => new Communication(ids.GetId(), context.Channel, responseManager, logger), communication => { });
                var processor = new Processor(new MainReceiver(new ContextedReceiverProvider(receiverFactory), responseManager),
                    logger, new ConcurrencyConfig(1, TaskScheduler.Default, 4));
                // Every accepted child channel gets the pipeline from GetChannelInitializer, with
                // the same codec, communication manager and processor as the client.
                Bootstrap
                    .Group(WorkerGroup)
                    .Channel<TcpServerSocketChannel>()
                    .ChildHandler(GetChannelInitializer(new FrameCodec(CreateCodec()), communicationManager, processor, logger));
            }

            public async Task<int> StartAsync()
            {
                // Binding to port 0 lets the system pick a free port, and the port actually bound
                // is returned for the client.
                _channel = await Bootstrap.BindAsync(IPAddress.Loopback, 0);
                return ((IPEndPoint)_channel.LocalAddress).Port;
            }

            /// <summary>
            /// Closes the bound channel if StartAsync ran; otherwise there is nothing to stop.
            /// </summary>
            protected override Task StopAsync() => _channel?.CloseAsync() ?? Task.CompletedTask;

            /// <summary>
            /// No quiet period and a one-second limit, so disposing the server does not hold the
            /// test long.
            /// </summary>
            protected override Task ShutdownWorkersAsync() => WorkerGroup.ShutdownGracefullyAsync(TimeSpan.Zero, TimeSpan.FromSeconds(1));
        }
    }
}
