using Comfort.Net.Tcp;

namespace Comfort.Net.Dispatching
{
    /// <summary>
    /// What a dispatcher sees of its client peer.
    /// </summary>
    public interface IClientPeerAccessor
    {
        ErrorCode ErrorCode { get; set; }
        IDispatchingScheduler Scheduler { get; }
        Status Status { get; }
        ITransport Transport { get; }
        void SetConnected();
        void SetReconnecting();
        void SetDisconnecting(ConnectionClosingEventArgs args);
        void SetDisconnected();
    }
}
