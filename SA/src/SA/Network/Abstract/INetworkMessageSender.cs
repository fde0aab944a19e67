/*
 * Declares sending: a plain message completes with a bool, while a message typed with a response
 * completes with a SendResult of that response type.
 */
using System.Threading.Tasks;
using SA.Network.Messages;
using SA.Network.Abstract;

namespace SA.Network.Abstract
{
    public interface INetworkMessageSender
    {
        Task<bool> Send(INetworkMessage message);

        Task<SendResult<TResponse>> Send<TResponse>(INetworkMessageWithResponse<TResponse> message);
    }
}
