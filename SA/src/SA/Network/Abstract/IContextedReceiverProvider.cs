/*
 * Declares a lookup that picks an INetworkReceiver from both the Communication and the message
 * itself.
 */
using SA.Network.Receivers.Abstract;
using SA.Network.Messages;
using SA.Network.Abstract;

namespace SA.Network.Abstract
{
    public interface IContextedReceiverProvider
    {
        INetworkReceiver GetReceiver(Communication communication, INetworkMessage message);
    }
}
