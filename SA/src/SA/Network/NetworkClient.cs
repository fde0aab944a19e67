/*
 * Wraps one DotNettyClient for a fixed host and port. Connect and Disconnect drive the client, the
 * client reports each new Communication through OnCommunication, and Send goes through the latest
 * one. The _disconnecting flag is set before a requested disconnect and cleared on connect, and
 * tells DisconnectedEvent handlers whether the loss was unexpected.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using SA.Network.Abstract;
using SA.Network.Client;
using SA.Network.Common;
using SA.Network.Framing.Abstract;
using SA.Network.Messages;

namespace SA.Network
{
    /// <summary>
    /// One named DotNetty client connection to host:port. Connected fires when the channel is
    /// active; Disconnected when it goes, with true unless Disconnect asked for it.
    /// </summary>
    public sealed class NetworkClient : IDisposable
    {
        public static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(5);

        private readonly string _host;
        private readonly ushort _port;
        private readonly DotNettyClient _client;
        private Communication _communication;
        private bool _disconnecting;

        public NetworkClient(string host, ushort port, IDataCodec dataCodec, Func<IReceiverFactory> receiverFactory,
            ClientFactory clientFactory, string name)
        {
            _host = host;
            _port = port;
            Name = name;
            // receiverFactory is called once, when the client is built.
            _client = clientFactory.Create(dataCodec, receiverFactory(), OnCommunication, new SharedLogger(Logging.LoggerNetwork.Instance, Microsoft.Extensions.Logging.LogLevel.Information));
        }

        public string Name { get; }

        public event Action ConnectedEvent;
        public event Action<bool> DisconnectedEvent;

        public ConnectionStatus ConnectionStatus => _communication?.ConnectionStatus ?? ConnectionStatus.None;

        public async Task Connect(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Cleared before connecting so that a later drop counts as unexpected again.
            _disconnecting = false;
            await _client.ConnectAsync(_host, _port);
        }

        public async Task Disconnect()
        {
            // Set before the await so that the inactive handler, if it runs during
            // DisconnectAsync, reports an expected disconnect.
            _disconnecting = true;
            await _client.DisconnectAsync();
        }

        public Task<bool> Send(INetworkMessage message)
        {
            var communication = _communication;
            // Before any connection exists, sending yields false rather than throwing.
            return communication != null ? communication.Send(message) : Task.FromResult(false);
        }

        public Task<SendResult<T>> Send<T>(INetworkMessageWithResponse<T> message)
        {
            var communication = _communication;
            // Before any connection exists, the result carries ErrorCode.SendFailed.
            return communication != null
                ? communication.Send(message)
                : Task.FromResult(new SendResult<T>(ErrorCode.SendFailed));
        }

        private void OnCommunication(Communication communication)
        {
            // The newest Communication replaces any earlier one for Send and ConnectionStatus.
            _communication = communication;
            communication.InactiveEvent += closed =>
            {
                // An older Communication that closes after a newer one has taken its place raises
                // no event.
                if (_communication == closed)
                    DisconnectedEvent?.Invoke(!_disconnecting);
            };
            // The communication is already active when it is reported.
            ConnectedEvent?.Invoke();
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
