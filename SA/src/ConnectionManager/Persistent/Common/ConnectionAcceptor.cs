using Comfort.Net;

namespace ConnectionManager.Persistent.Common
{
    /// <summary>
    /// Receives each newly opened connection, typically to hand it to a communicator. A soft
    /// reconnect restores the same connection and does not call it again.
    /// </summary>
    public delegate void ConnectionAcceptor(IConnection connection);
}
