/*
 * Declares an untyped receiver that takes any INetworkMessage and completes with a ReceiveResult.
 */
using System.Threading.Tasks;
using SA.Network.Messages;

namespace SA.Network.Receivers.Abstract
{
    public interface INetworkReceiver
    {
        Task<ReceiveResult> Receive(INetworkMessage networkMessage);
    }
}
