/*
 * Declares the blocking counterpart of the async receiver, which is also contravariant in its
 * message type.
 */
using SA.Network.Messages;

namespace SA.Network.Abstract
{
    public interface ISyncReceiverT<in TMessage> : IReceiver
        where TMessage : INetworkMessage
    {
        void Receive(TMessage networkMessage);
    }
}
