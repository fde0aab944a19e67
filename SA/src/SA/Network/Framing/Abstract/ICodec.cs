/*
 * Declares a codec that writes a network message into a DotNetty IByteBuffer and reads a message
 * back out of one.
 */
using DotNetty.Buffers;
using SA.Network.Messages;

namespace SA.Network.Framing.Abstract
{
    public interface ICodec
    {
        void Write(INetworkMessage networkMessage, IByteBuffer buffer);

        INetworkMessage Read(IByteBuffer buffer);
    }
}
