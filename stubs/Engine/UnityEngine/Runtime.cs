// Stand-in for UnityEngine's runtime services: Time, Debug (to the console), PlayerPrefs (in memory, saved to a file under
// Application.persistentDataPath), Application (paths under EngineLoop.DataRoot, Quit), SystemInfo, Screen, Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is the raw scaled delta, while Unity smooths the value over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float realtimeSinceStartup => unscaledTime;
        public static double realtimeSinceStartupAsDouble => unscaledTime;
        public static float timeSinceLevelLoad => time - s_LevelLoadTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        /// <summary>
        /// This follows the variable frame clock, while Unity's fixedTime advances only in
        /// fixedDeltaTime steps; inFixedTimeStep below is likewise always false.
        /// </summary>
        public static float fixedTime => time;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int captureFramerate { get; set; }
        public static bool inFixedTimeStep => false;
        static float s_LevelLoadTime;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = Math.Min(dt, maximumDeltaTime) * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() => s_LevelLoadTime = time;
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    internal interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    internal class Logger : ILogHandler
    {
        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public Logger(ILogHandler handler) { logHandler = handler; }
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (logEnabled) logHandler?.LogFormat(logType, context, format, args); }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler?.LogException(exception, context); }
        public void Log(object message) => LogFormat(LogType.Log, null, "{0}", message);
        public void Log(LogType t, object message) => LogFormat(t, null, "{0}", message);
        /// <summary>
        /// filterLogType is stored but never consulted here or in LogFormat, unlike Unity, which
        /// drops messages less severe than the filter; every message gets through while logEnabled
        /// is true.
        /// </summary>
        public bool IsLogTypeAllowed(LogType t) => logEnabled;
    }

    public static class Debug
    {
        class ConsoleHandler : ILogHandler
        {
            public void LogFormat(LogType logType, Object context, string format, params object[] args)
                => Write(logType, args == null || args.Length == 0 ? format : string.Format(format, args), "");
            public void LogException(Exception exception, Object context)
                => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }
        static readonly object s_Lock = new object();
        internal static ILogger unityLogger { get; } = new DebugLogger(new ConsoleHandler());
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }

        static void Write(LogType type, string message, string stack)
        {
            lock (s_Lock)
            {
                var w = type == LogType.Log ? Console.Out : Console.Error;
                w.WriteLine(type == LogType.Log ? message : $"[{type}] {message}");
                if (type == LogType.Exception && stack.Length > 0) w.WriteLine(stack);
            }
            Application.RaiseLog(message, stack, type);
        }

        public static void Log(object message) => unityLogger.Log(LogType.Log, message);
        /// <summary>
        /// The context object is dropped by every Debug overload that takes one; it never reaches
        /// the handler as it does in Unity.
        /// </summary>
        public static void Log(object message, Object context) => unityLogger.Log(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => unityLogger.LogFormat(LogType.Log, null, format, args);
        public static void LogFormat(Object context, string format, params object[] args) => unityLogger.LogFormat(LogType.Log, context, format, args);
        public static void LogWarning(object message) => unityLogger.Log(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => unityLogger.Log(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => unityLogger.LogFormat(LogType.Warning, null, format, args);
        public static void LogWarningFormat(Object context, string format, params object[] args) => unityLogger.LogFormat(LogType.Warning, context, format, args);
        public static void LogError(object message) => unityLogger.Log(LogType.Error, message);
        public static void LogError(object message, Object context) => unityLogger.Log(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => unityLogger.LogFormat(LogType.Error, null, format, args);
        public static void LogErrorFormat(Object context, string format, params object[] args) => unityLogger.LogFormat(LogType.Error, context, format, args);
        public static void LogException(Exception exception) => unityLogger.LogException(exception, null);
        public static void LogException(Exception exception, Object context) => unityLogger.LogException(exception, context);
        public static void LogAssertion(object message) => unityLogger.Log(LogType.Assert, message);
        public static void Assert(bool condition) { if (!condition) unityLogger.Log(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) unityLogger.Log(LogType.Assert, message); }
        public static void Assert(bool condition, string message) { if (!condition) unityLogger.Log(LogType.Assert, message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0, bool depthTest = true) { }
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }

    internal interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        void Log(object message);
        void Log(LogType logType, object message);
        bool IsLogTypeAllowed(LogType logType);
    }

    sealed class DebugLogger : Logger, ILogger { public DebugLogger(ILogHandler h) : base(h) { } }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                    {
                        var o = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(FilePath));
                        foreach (var p in o.Properties())
                            s_Values[p.Name] = p.Value.Type == Newtonsoft.Json.Linq.JTokenType.Integer ? (int)p.Value
                                : p.Value.Type == Newtonsoft.Json.Linq.JTokenType.Float ? (float)p.Value : (string)p.Value;
                    }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { lock (Values) Values[key] = value; }
        public static void SetFloat(string key, float value) { lock (Values) Values[key] = value; }
        public static void SetString(string key, string value) { lock (Values) Values[key] = value ?? ""; }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { lock (Values) return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) { lock (Values) return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) { lock (Values) return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { lock (Values) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (Values) Values.Remove(key); }
        public static void DeleteAll() { lock (Values) Values.Clear(); }
        public static void Save()
        {
            lock (Values)
            {
                try
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(Values, Newtonsoft.Json.Formatting.Indented));
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
            }
        }
        internal static void Forget() => s_Values = null;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16,
        WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French,
        German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hungarian = Hugarian
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isFocused => true;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string identifier { get; set; } = "com.company.game";
        public static string bundleIdentifier => identifier;
        public static string version { get; set; } = "1.0.0";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static string unityVersion => "2018.4.0f1";
        public static string cloudProjectId => "";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string dataPath => Path.Combine(EngineLoop.DataRoot, "Data");
        public static string persistentDataPath => Dir(Path.Combine(EngineLoop.DataRoot, "Persistent"));
        public static string temporaryCachePath => Dir(Path.Combine(EngineLoop.DataRoot, "Cache"));
        public static string streamingAssetsPath => Path.Combine(EngineLoop.DataRoot, "StreamingAssets");
        static string Dir(string p) { try { Directory.CreateDirectory(p); } catch (Exception) { } return p; }

        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        /// <summary>
        /// The level name or index is ignored, so every level counts as loadable once
        /// EngineLoop.BuildScene is set, while Unity checks that this particular level is in the
        /// build.
        /// </summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) => EngineLoop.BuildScene != null;
        public static bool CanStreamedLevelBeLoaded(int levelIndex) => EngineLoop.BuildScene != null;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;

        internal static void RaiseLog(string message, string stack, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(message, stack, type);
            var main = logMessageReceived;
            if (main == null) return;
            if (EngineLoop.IsMainThread) main(message, stack, type);
            else EngineLoop.Post(() => main(message, stack, type));
        }
        internal static void RaiseQuitting() { quitting?.Invoke(); PlayerPrefs.Save(); }

        /// <summary>Ends the frame loop after the current frame (EngineLoop.Run returns).</summary>
        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null) foreach (Func<bool> f in wantsToQuit.GetInvocationList()) if (!f()) return;
            ExitCode = exitCode;
            EngineLoop.QuitRequested = true;
        }
        public static int ExitCode { get; private set; }
        /// <summary>URLs that the game asked to open (the host has no browser).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback)
        {
            EngineLoop.Post(() => callback?.Invoke("", false, "not supported"));
            return false;
        }
        public static bool HasUserAuthorization(int mode) => true;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }

    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "Host";
        /// <summary>
        /// A new GUID is made each time the process starts, so the value is not stable across runs
        /// as Unity's per-device identifier is, unless the host sets it.
        /// </summary>
        public static string deviceUniqueIdentifier { get; set; } = Guid.NewGuid().ToString("N");
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => Environment.OSVersion.ToString();
        /// <summary>
        /// This always reports Linux, even though operatingSystem above reports the real host,
        /// while Unity reports the family of the actual machine.
        /// </summary>
        public static OperatingSystemFamily operatingSystemFamily => OperatingSystemFamily.Linux;
        /// <summary>
        /// These memory, processor and graphics figures are fixed numbers, not measured from the
        /// host as Unity does.
        /// </summary>
        public static int systemMemorySize => 8192;
        public static int graphicsMemorySize => 1024;
        public static int processorCount => Environment.ProcessorCount;
        public static string processorType => "CPU";
        public static int processorFrequency => 2000;
        public static string graphicsDeviceName => "None";
        public static string graphicsDeviceVendor => "None";
        public static int graphicsShaderLevel => 50;
        public static bool supportsImageEffects => true;
        public static bool supportsRenderTextures => true;
        public static bool supportsInstancing => true;
        public static int maxTextureSize => 4096;
        /// <summary>
        /// Every format is reported as supported, while Unity asks the graphics device.
        /// </summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat f) => true;
        public static bool SupportsTextureFormat(TextureFormat f) => true;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Rect safeArea => new Rect(0, 0, width, height);
        /// <summary>
        /// The refresh rate is always 60 here, while Unity reports the display's actual rate.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
