/*
 * Declares a blocking handler from message to response that is contravariant in its input and
 * covariant in its response.
 */
using SA.Network.Messages;

namespace SA.Network.Abstract
{
    public interface ISyncReceiverWithResponse<in TMessage, out TResponse>
    {
        TResponse Receive(TMessage message);
    }
}
