/*
 * Declares an awaitable receiver for one message type; the in modifier makes it contravariant, so
 * a receiver for a base type fits wherever one for a derived type is expected.
 */
using SA.Network.Messages;
using System.Threading.Tasks;

namespace SA.Network.Abstract
{
    public interface IAsyncReceiverT<in TMessage> : IReceiver
        where TMessage : INetworkMessage
    {
        Task ReceiveAsync(TMessage networkMessage);
    }
}
