using System;

/// <summary>
/// Levels of the project's logger. The upper-case names are the older spelling of the same
/// levels. Warning is 2, so "warnings and errors only" means level 2 and above.
/// </summary>
public enum uLogLevel
{
    Full = -3,
    Trace = -2,
    Log = -1,
    Debug = 0,
    DEBUG = Debug,
    COMMON = Debug,
    Info = 1,
    INFO = Info,
    Message = Info,
    SERVER = Info,
    Warning = 2,
    WARNING = Warning,
    Error = 3,
    ERROR = Error,
    Exception = 4,
    Fatal = 5,
}

/// <summary>
/// The game system a message belongs to. default(uLogSystem) means no particular system.
/// </summary>
public enum uLogSystem
{
    None = 0,
    CommandsProcessing,
    Corporations,
    Logic,
    MODULE_STATISTICS,
    Timeline,
    Timelines,
    Tutorial,
}

/// <summary>
/// Decides which levels (and, per system, which messages) go out, and where to.
/// </summary>
public interface ILogSettings
{
    bool CanSend(int level);
    bool CanSend(object type, int level);
    bool OutputToUnityConsole { get; }
    bool WriteToFile { get; }
}

/// <summary>
/// Start-up settings: every level from minLevel up goes to the console.
/// </summary>
public class uLogCommonSettings : ILogSettings
{
    private readonly int _minLevel;

    public uLogCommonSettings(int minLevel)
    {
        _minLevel = minLevel;
    }

    public bool CanSend(int level)
    {
        return level >= _minLevel;
    }

    public bool CanSend(object type, int level)
    {
        return CanSend(level);
    }

    public bool OutputToUnityConsole { get { return true; } }
    public bool WriteToFile { get { return false; } }
}

/// <summary>
/// One subsystem's own minimum level, checked before uLogger's global settings.
/// </summary>
public class SubSystemLogsettings
{
    public SubSystemLogsettings(uLogLevel minLevel)
    {
        MinLevel = minLevel;
    }

    public uLogLevel MinLevel { get; private set; }

    public bool CanSend(uLogLevel level)
    {
        return level >= MinLevel;
    }
}

public interface ILoggerPublic
{
    void Log(object message);
    void LogInfo(object message);
    void LogWarning(object message);
    void LogError(object message);
    bool CanSendLog(uLogLevel level);
}

/// <summary>
/// The project's global logger. Before Init every message goes out; after Uninit nothing does.
/// Messages are written as one line: time, level, [tag], [system], message.
/// </summary>
public static class uLogger
{
    private static readonly object SyncObject = new object();
    private static ILogSettings _settings;
    private static bool _stopped;

    public static void Init(ILogSettings settings)
    {
        lock (SyncObject)
        {
            _settings = settings;
            _stopped = false;
        }
    }

    public static void SetSettings(ILogSettings settings)
    {
        lock (SyncObject)
            _settings = settings;
    }

    public static void Uninit()
    {
        lock (SyncObject)
        {
            _settings = null;
            _stopped = true;
        }
    }

    public static bool CanSendLog(uLogLevel level = uLogLevel.Debug, uLogSystem logSystem = default(uLogSystem))
    {
        if (_stopped)
            return false;
        var settings = _settings;
        if (settings == null)
            return true;
        return logSystem == default(uLogSystem)
            ? settings.CanSend((int)level)
            : settings.CanSend(logSystem, (int)level);
    }

    public static void Log(object message, uLogLevel level = uLogLevel.Debug, string tag = null, uLogSystem logSystem = default(uLogSystem))
    {
        if (!CanSendLog(level, logSystem))
            return;

        var line = string.Format("{0:HH:mm:ss.fff} [{1}]{2}{3} {4}",
            DateTime.Now, level,
            tag != null ? " [" + tag + "]" : string.Empty,
            logSystem != default(uLogSystem) ? " [" + logSystem + "]" : string.Empty,
            message);
        lock (SyncObject)
        {
            if (level >= uLogLevel.Warning)
                Console.Error.WriteLine(line);
            else
                Console.Out.WriteLine(line);
        }
    }

    public static void Log(object message, uLogLevel level, uLogSystem logSystem)
    {
        Log(message, level, null, logSystem);
    }

    public static void LogInfo(object message)
    {
        Log(message, uLogLevel.Info);
    }

    public static void LogWarning(object message)
    {
        Log(message, uLogLevel.Warning);
    }

    public static void LogError(object message)
    {
        Log(message, uLogLevel.Error);
    }
}
