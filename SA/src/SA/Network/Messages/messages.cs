/*
 * Base shapes for replies: an untyped response base, a variant carrying an error code, and a typed
 * response with its payload at MessagePack key 0. Internal wrappers pair a message with a 64-bit
 * response id.
 */
using SA.Network.Messages;
using MessagePack;

namespace SA.Network.Messages
{
    public abstract class NetworkMessageResponse : INetworkMessage
    {
    }

    public abstract class NetworkMessageResponseSpecial : NetworkMessageResponse
    {
        [Key(0)]
        public string ErrorCode { get; set; }
    }

    [MessagePackObject()]
    public class NetworkMessageResponse<T> : NetworkMessageResponse
    {
        [Key(0)]
        public T Response { get; set; }
    }

    internal abstract class ResponseWrapper<T> : INetworkMessage where T : INetworkMessage
    {
        public T Message { get; private set; }
        public long ResponseId { get; private set; }

        /// <summary>
        /// The properties have private setters, so Setup is the only way to fill a wrapper, and
        /// calling it again overwrites both values.
        /// </summary>
        public void Setup(T message, long responseId)
        {
            Message = message;
            ResponseId = responseId;
        }
    }

    internal sealed class NetworkMessageWithResponseWrapper : ResponseWrapper<INetworkMessageWithResponse> { }
    internal sealed class NetworkMessageResponseWrapper : ResponseWrapper<NetworkMessageResponse> { }
}
