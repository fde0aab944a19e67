namespace ConnectionManager.Persistent.Common
{
    /// <summary>
    /// The game-server connection as the client sees it.
    /// </summary>
    public enum NetClientStatus
    {
        NoConnection,
        Connecting,
        Connected,
        Reconnecting,
        Disconnected
    }
}
