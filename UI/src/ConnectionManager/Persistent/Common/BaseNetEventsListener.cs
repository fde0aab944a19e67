namespace ConnectionManager.Persistent.Common
{
    /// <summary>
    /// Receives what happens to the game-server connection. The net client calls these on the
    /// main thread.
    /// </summary>
    public abstract class BaseNetEventsListener
    {
        /// <summary>
        /// The connection is up (first connect or reconnect) and the protocol can be used.
        /// </summary>
        public abstract void OnConnectInternal();

        public abstract void OnConnectionClose();

        /// <summary>
        /// Every connect attempt failed.
        /// </summary>
        public abstract void ServerUnavailable();

        /// <summary>
        /// The server speaks another protocol version.
        /// </summary>
        public abstract void VersionMissmatch();

        public abstract void OnLogicUnsyncError();

        public abstract void ClosedByServer();
    }
}
