/// <summary>
/// Loggers of the chatty subsystems. Each passes only its own level and up (Warning by default),
/// and then only what uLogger passes too.
/// </summary>
public static class uSubLog
{
    public static readonly SubSystemLogger Queue = new SubSystemLogger(uLogLevel.Warning, "Queue");
    public static readonly SubSystemLogger FleetVisual = new SubSystemLogger(uLogLevel.Warning, "FleetVisual");
}
