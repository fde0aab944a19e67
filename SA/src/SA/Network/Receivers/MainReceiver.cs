/*
 * Dispatches each incoming message by its wrapper type. A response completes the request waiting
 * on its ResponseId in the NetworkResponseManager. A request goes to the receiver chosen for its
 * inner message, and that receiver's response is sent back tagged with the same ResponseId. Any
 * other message simply goes to its receiver.
 */
using System.Threading.Tasks;
using SA.Network.Abstract;
using SA.Network.Common;
using SA.Network.Messages;
using SA.Network.Receivers.Abstract;

namespace SA.Network.Receivers
{
    /// <summary>
    /// The first stop of every incoming message: responses complete their request, requests are
    /// answered under their response id, other messages just go to their receiver.
    /// </summary>
    public sealed class MainReceiver
    {
        private readonly IContextedReceiverProvider _receiverProvider;
        private readonly NetworkResponseManager _responseManager;

        public MainReceiver(IContextedReceiverProvider receiverProvider, NetworkResponseManager responseManager)
        {
            _receiverProvider = receiverProvider;
            _responseManager = responseManager;
        }

        public async Task Receive(Communication communication, INetworkMessage message)
        {
            switch (message)
            {
                case NetworkMessageResponseWrapper response:
                    // False means no pending request matched the id; the response is then dropped
                    // after logging.
                    if (!_responseManager.Complete(response.ResponseId, response.Message))
                        Logging.LoggerNetwork.Instance.WriteError($"No request waits for response {response.ResponseId}");
                    break;
                case NetworkMessageWithResponseWrapper request:
                {
                    // The receiver gets the inner message, not the wrapper.
                    var result = await _receiverProvider.GetReceiver(communication, request.Message).Receive(request.Message);
                    if (result.Response != null)
                        await communication.Send(result.Response, request.ResponseId);
                    else
                        Logging.LoggerNetwork.Instance.WriteError($"No response for {request.Message.GetType()}");
                    break;
                }
                default:
                {
                    var result = await _receiverProvider.GetReceiver(communication, message).Receive(message);
                    // An unsuccessful result is logged as a missing receiver.
                    if (!result.Success)
                        Logging.LoggerNetwork.Instance.WriteError($"No receiver for {message.GetType()}");
                    break;
                }
            }
        }
    }
}
