using SA.Network.Messages;

namespace SA.Network.Receivers.Abstract
{
    /// <summary>
    /// What a receiver made of a message: whether it had a handler and, for a request, the
    /// response to send back.
    /// </summary>
    public sealed class ReceiveResult
    {
        public static readonly ReceiveResult Handled = new ReceiveResult(true, null);
        public static readonly ReceiveResult NotHandled = new ReceiveResult(false, null);

        public ReceiveResult(bool success, NetworkMessageResponse response)
        {
            Success = success;
            Response = response;
        }

        public bool Success { get; }
        public NetworkMessageResponse Response { get; }
    }
}
