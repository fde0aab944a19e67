/// <summary>
/// Forwards one subsystem's log messages to uLogger under its tag, but only when both its own
/// settings and uLogger allow the level. Each public logging method fixes a level and goes through
/// TrySend.
/// </summary>
public class SubSystemLogger : ILoggerPublic
{
    public SubSystemLogger(uLogLevel minLevel, string tag)
    {
        _tag = tag;
        _settings = new SubSystemLogsettings(minLevel);
    }
    
    //Previous Design Compatibility Constructor.
    public SubSystemLogger(SubSystemLogsettings settings)
    {
        // _tag stays null here, so messages from this constructor are forwarded with a null tag.
        _settings = settings;
    }

    /// <summary>
    /// Passing null silences this logger, because CanSendLog then returns false.
    /// </summary>
    public void SetSettings(SubSystemLogsettings settings)
    {
        _settings = settings;
    }
    public void Log(object message)
    {
        TrySend(message, uLogLevel.Debug);
    }

    public void LogInfo(object message)
    {
        TrySend(message, uLogLevel.Info);
    }

    public void LogWarning(object message)
    {
        TrySend(message, uLogLevel.Warning);
    }

    public void LogError(object message)
    {
        TrySend(message, uLogLevel.Error);
    }
    
    public bool CanSendLog(uLogLevel level = uLogLevel.Debug)
    {
        // Both the local settings and the global logger must accept the level.
        return _settings != null && _settings.CanSend(level) && uLogger.CanSendLog(level);
    }
    
    private void TrySend(object message, uLogLevel level)
    {
        if (CanSendLog(level))
        {
            uLogger.Log(message, level, _tag);
        }
    }
    
    private SubSystemLogsettings _settings;
    private string      _tag;
}
