using DotNetty.Buffers;
using SA.Network.Messages;

namespace SA.Network.Handlers.Heartbeat
{
    /// <summary>
    /// Keeps an idle connection alive. Its frame is the tag byte 0 alone.
    /// </summary>
    public sealed class PingMessage : INetworkMessage
    {
        public static readonly PingMessage Instance = new PingMessage();
    }

    /// <summary>
    /// A ping has no body, so reading it takes nothing from the buffer.
    /// </summary>
    public sealed class PingMessageCodec
    {
        public INetworkMessage Read(IByteBuffer buffer)
        {
            return PingMessage.Instance;
        }
    }
}
