using Client.Base;

/// <summary>
/// Holds the one game client of the running session. LoginTaskCreateGameClient sets a new one on
/// each login; it is null before the first login.
/// </summary>
public static class GameClient
{
    public static GameClientController Instance { get; set; }

    /// <summary>
    /// Connection errors since the last successful connect; up to four are met with a soft resync
    /// before the error handler takes over.
    /// </summary>
    public static int networkerror;
}
