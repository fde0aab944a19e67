using System;
using System.Net;

namespace Comfort.Net
{
    public interface IPeer
    {
        Status Status { get; }
        ErrorCode ErrorCode { get; }
        bool ConnectionCached { get; }
        Mode Mode { get; }
        event Action<StatusChangedEventArgs> StatusChangedEvent;
        void Disconnect();
        void Destroy();
    }

    /// <summary>
    /// A client peer: it connects to "host:port" (or an end point) as profileId of productId and
    /// may reconnect after a timeout.
    /// </summary>
    public interface ITcpClient : IPeer
    {
        void Connect(string connectionPoint, string profileId, string productId);
        void Connect(IPEndPoint endPoint, string profileId, string productId);
        void Connect(string connectionPoint, string profileId, string productId, TimeSpan connectTimeout, TimeSpan reconnectTimeout);
        void Connect(IPEndPoint endPoint, string profileId, string productId, TimeSpan connectTimeout, TimeSpan reconnectTimeout);
        void Reconnect();
    }
}
