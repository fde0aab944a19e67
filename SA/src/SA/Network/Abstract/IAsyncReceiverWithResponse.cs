/*
 * Declares an awaitable handler that turns a message into a response; TMessage has no
 * INetworkMessage constraint.
 */
using System.Threading.Tasks;
using SA.Network.Messages;

namespace SA.Network.Abstract
{
    public interface IAsyncReceiverWithResponse<in TMessage, TResponse>
    {
        Task<TResponse> ReceiveAsync(TMessage message);
    }
}
