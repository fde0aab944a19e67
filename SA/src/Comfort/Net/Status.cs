namespace Comfort.Net
{
    public enum Status
    {
        Disconnected,
        Connecting,
        Connected,
        Reconnecting,
        ReconnectingTimeout,
        Disconnecting,
    }

    /// <summary>
    /// The transport a peer runs on.
    /// </summary>
    public enum Mode
    {
        Tcp,
    }
}
