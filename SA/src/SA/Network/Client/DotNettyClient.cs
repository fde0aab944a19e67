/*
 * Turns a DotNetty Bootstrap into a TCP client that holds at most one open channel at a time. The
 * constructor configures the bootstrap once with the worker group, an IPv4 TCP socket factory, a
 * ten-second connect timeout and a pipeline initializer built from the frame codec, communication
 * manager and processor. ConnectAsync resolves the host and stores the connected channel, and
 * DisconnectAsync closes it and clears the field. Stopping the peer goes through DisconnectAsync.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DotNetty.Transport.Bootstrapping;
using DotNetty.Transport.Channels;
using DotNetty.Transport.Channels.Sockets;
using Microsoft.Extensions.Logging;
using SA.Network.Framing;

namespace SA.Network.Client
{
    public sealed class DotNettyClient : DotNettyPeer<Bootstrap, IChannel>
    {
        private IChannel _channel;

        internal DotNettyClient(FrameCodec frameCodec, CommunicationManager communicationManager, Processor processor,
            ILogger logger, MultithreadEventLoopGroup workerGroup) : base(new Bootstrap(), logger, workerGroup)
        {
            try
            {
                // The channel factory creates IPv4 sockets regardless of the address family that
                // ConnectAsync later resolves.
                Bootstrap
                    .Group(WorkerGroup)
                    .ChannelFactory(() => new TcpSocketChannel(AddressFamily.InterNetwork))
                    .Option(ChannelOption.ConnectTimeout, TimeSpan.FromSeconds(10))
                    .Handler(GetChannelInitializer(frameCodec, communicationManager, processor, logger));
            }
            catch
            {
                ShutdownWorkersAsync();
                System.Threading.Thread.Sleep(1000);
                throw;
            }
        }

        public async Task ConnectAsync(string host, ushort port, AddressFamily addressFamily = AddressFamily.InterNetwork)
        {
            _logger.LogInformation($"Trying to connect host:{host} port:{port}");

            if (IsShutdown)
            {
                _logger.LogError("Client already shut down.");
                throw new Exception("Client already shut down.");
            }

            // A literal IP address skips DNS. Otherwise only resolved addresses of the requested
            // family are considered, and the first one in DNS order is used.
            if (!IPAddress.TryParse(host, out var ip))
            {
                var hostEntry = await Dns.GetHostEntryAsync(host);

                ip = hostEntry.AddressList.FirstOrDefault(address => address.AddressFamily == addressFamily);
            }

            _channel = await Bootstrap.ConnectAsync(new IPEndPoint(ip, port));
        }

        public async Task DisconnectAsync()
        {
            // The field is read once into a local so that the null check and the close act on the
            // same channel. With no connection the call returns at once.
            var channel = _channel;

            if (channel == null)
            {
                return;
            }

            await channel.CloseAsync();

            _channel = null;
        }

        protected override Task StopAsync() => DisconnectAsync();

        protected override Task ShutdownWorkersAsync() => Task.CompletedTask;
    }
}
