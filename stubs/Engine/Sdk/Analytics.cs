// Stand-ins for the analytics SDKs that the project calls: Facebook (Facebook.Unity.FB), Firebase (Firebase.Analytics),
// AppsFlyer (AppsFlyer, AppsFlyerTrackerCallbacks) and Google Analytics v4 (GoogleAnalyticsV4 and its hit builders).
// Nothing is sent anywhere: events are kept in memory (Logged/Tracked/Hits lists) and written to the debug log.
// Facebook's sign-in signs nobody in: its dialog answers cancelled.
// AppsFlyer answers loadConversionData by calling the tracker back with an organic install on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>The Facebook SDK: initialised by FB.Init; its sign-in signs nobody in (the dialog answers cancelled).</summary>
    public static class FB
    {
        public static readonly List<(string name, float? value, Dictionary<string, object> parameters)> Logged = new List<(string, float?, Dictionary<string, object>)>();
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// AccessToken.CurrentAccessToken is never set in this stub, so this is always false.
        /// </summary>
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
        public static void Init(InitDelegate onInitComplete) { IsInitialized = true; EngineLoop.Post(() => onInitComplete?.Invoke()); }
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("[Facebook] sign-in asked for " + string.Join(", ", permissions) + ": cancelled (the stand-in signs nobody in)");
            EngineLoop.Post(() => callback?.Invoke(new LoginResult { Cancelled = true }));
        }
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) => Logged.Add((logEvent, valueToSum, parameters));
        /// <summary>
        /// The currency argument is dropped: only the amount and parameters are recorded, under the
        /// fixed event name shown.
        /// </summary>
        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null) => Logged.Add(("fb_mobile_purchase", logPurchase, parameters));
    }

    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public interface IResult { string Error { get; } bool Cancelled { get; } }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public sealed class LoginResult : ILoginResult { public string Error { get; set; } public bool Cancelled { get; set; } public AccessToken AccessToken { get; set; } }
    public sealed class AccessToken { public static AccessToken CurrentAccessToken { get; private set; } public string UserId { get; private set; } }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>Events "logged" so far and the user properties set.</summary>
        public static readonly List<(string name, string parameter, object value)> Logged = new List<(string, string, object)>();
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();
        public static void LogEvent(string name) => Log(name, null, null);
        public static void LogEvent(string name, string parameterName, string parameterValue) => Log(name, parameterName, parameterValue);
        public static void LogEvent(string name, string parameterName, long parameterValue) => Log(name, parameterName, parameterValue);
        public static void LogEvent(string name, string parameterName, int parameterValue) => Log(name, parameterName, parameterValue);
        public static void LogEvent(string name, string parameterName, double parameterValue) => Log(name, parameterName, parameterValue);
        static void Log(string name, string parameter, object value) { Logged.Add((name, parameter, value)); Debug.Log("[Firebase] " + name); }
        public static void SetUserProperty(string name, string property) => UserProperties[name] = property;
    }
}

/// <summary>AppsFlyer SDK stand-in: keeps the settings and events; loadConversionData calls the tracker back (organic install).</summary>
public static class AppsFlyer
{
    public static readonly List<(string name, Dictionary<string, string> values)> Tracked = new List<(string, Dictionary<string, string>)>();
    public static string AppsFlyerKey { get; private set; }
    public static string AppId { get; private set; }
    public static string CustomerUserId { get; private set; }
    /// <summary>
    /// Built once per process from the current time and a random value, so it changes on every run,
    /// unlike the AppsFlyer SDK, whose ID stays the same for an installation.
    /// </summary>
    static readonly string s_Id = DateTime.UtcNow.Ticks + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
    /// <summary>What loadConversionData answers (an organic install unless a host sets otherwise).</summary>
    public static string ConversionData = "{\"af_status\":\"Organic\",\"af_message\":\"organic install\",\"is_first_launch\":true}";

    public static void setAppsFlyerKey(string key) => AppsFlyerKey = key;
    public static void setAppID(string appId) => AppId = appId;
    public static void setCustomerUserID(string id) => CustomerUserId = id;
    public static string getAppsFlyerId() => s_Id;
    public static void trackEvent(string eventName, string eventValue) => trackRichEvent(eventName, new Dictionary<string, string> { { eventName, eventValue } });
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Tracked.Add((eventName, eventValues));
        Debug.Log("[AppsFlyer] " + eventName);
    }
    /// <summary>Answers on the next frame through the tracker objects (or the named object's didReceiveConversionData).</summary>
    public static void loadConversionData(string callbackObject)
    {
        EngineLoop.Post(() =>
        {
            var trackers = UnityEngine.Object.FindObjectsOfType<AppsFlyerTrackerCallbacks>(true);
            foreach (var t in trackers) t.didReceiveConversionData(ConversionData);
            if (trackers.Length == 0) GameObject.Find(callbackObject)?.SendMessage("didReceiveConversionData", ConversionData, SendMessageOptions.DontRequireReceiver);
        });
    }
}

/// <summary>The AppsFlyer plugin's callback object; it raises the project's conversion-data events.</summary>
public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
    public event Action<string> ConvertionDataReceived;
    public event Action<string> ConvertionDataReceiveFailed;
    public void didReceiveConversionData(string conversionData) => ConvertionDataReceived?.Invoke(conversionData);
    public void didReceiveConversionDataWithError(string error) => ConvertionDataReceiveFailed?.Invoke(error);
}

/// <summary>Google Analytics v4 plugin stand-in: keeps its settings and the hits "logged".</summary>
public class GoogleAnalyticsV4 : MonoBehaviour
{
    public enum DebugMode { ERROR, WARNING, INFO, VERBOSE }
    public readonly List<object> Hits = new List<object>();
    public string androidTrackingCode, IOSTrackingCode, otherTrackingCode, bundleIdentifier, bundleVersion;
    public DebugMode logLevel = DebugMode.ERROR;
    public string UserIDOverride { get; private set; }
    public string TrackingCode { get; private set; }
    public bool SessionStarted { get; private set; }
    /// <summary>
    /// Empty body: no tracker is set up here.
    /// </summary>
    public void Init() { }
    public void SetUserIDOverride(string userId) => UserIDOverride = userId;
    public void SetTrackingCode(string code) => TrackingCode = code;
    /// <summary>
    /// Only sets the flag; no session hit is recorded or sent.
    /// </summary>
    public void StartSession() => SessionStarted = true;
    /// <summary>
    /// Hits are only kept in Hits and are written to the debug log only at VERBOSE; nothing is
    /// sent.
    /// </summary>
    void Log(object hit) { Hits.Add(hit); if (logLevel == DebugMode.VERBOSE) Debug.Log("[GA] " + hit); }
    public void LogScreen(AppViewHitBuilder builder) => Log(builder);
    public void LogEvent(EventHitBuilder builder) => Log(builder);
    public void LogTransaction(TransactionHitBuilder builder) => Log(builder);
    public void LogItem(ItemHitBuilder builder) => Log(builder);
    public void LogException(ExceptionHitBuilder builder) => Log(builder);
    public void LogSocial(SocialHitBuilder builder) => Log(builder);
    public void LogTiming(TimingHitBuilder builder) => Log(builder);
}

/// <summary>Google Analytics hit builder: collects its fields in a dictionary.</summary>
public abstract class HitBuilder<T> where T : HitBuilder<T>
{
    protected readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
    protected T Set(string key, object value) { Fields[key] = value; return (T)this; }
    public T SetCustomDimension(int dimensionNumber, string value) => Set("cd" + dimensionNumber, value);
    public T SetCustomMetric(int metricNumber, float value) => Set("cm" + metricNumber, value);
    public override string ToString() => GetType().Name + "{" + string.Join(", ", Fields.Select(f => f.Key + "=" + f.Value)) + "}";
}
public class AppViewHitBuilder : HitBuilder<AppViewHitBuilder>
{
    public AppViewHitBuilder SetScreenName(string v) => Set("screenName", v);
}
public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
    public EventHitBuilder SetEventCategory(string v) => Set("eventCategory", v);
    public EventHitBuilder SetEventAction(string v) => Set("eventAction", v);
    public EventHitBuilder SetEventLabel(string v) => Set("eventLabel", v);
}
public class ExceptionHitBuilder : HitBuilder<ExceptionHitBuilder>
{
    public ExceptionHitBuilder SetExceptionDescription(string v) => Set("exceptionDescription", v);
    public ExceptionHitBuilder SetFatal(bool v) => Set("fatal", v);
}
public class TransactionHitBuilder : HitBuilder<TransactionHitBuilder>
{
    public TransactionHitBuilder SetTransactionID(string v) => Set("transactionID", v);
    public TransactionHitBuilder SetAffiliation(string v) => Set("affiliation", v);
    public TransactionHitBuilder SetRevenue(double v) => Set("revenue", v);
    public TransactionHitBuilder SetTax(double v) => Set("tax", v);
    public TransactionHitBuilder SetShipping(double v) => Set("shipping", v);
    public TransactionHitBuilder SetCurrencyCode(string v) => Set("currencyCode", v);
}
public class ItemHitBuilder : HitBuilder<ItemHitBuilder>
{
    public ItemHitBuilder SetTransactionID(string v) => Set("transactionID", v);
    public ItemHitBuilder SetName(string v) => Set("name", v);
    public ItemHitBuilder SetSKU(string v) => Set("SKU", v);
    public ItemHitBuilder SetPrice(double v) => Set("price", v);
    public ItemHitBuilder SetCategory(string v) => Set("category", v);
    public ItemHitBuilder SetQuantity(long v) => Set("quantity", v);
    public ItemHitBuilder SetCurrencyCode(string v) => Set("currencyCode", v);
}
public class SocialHitBuilder : HitBuilder<SocialHitBuilder>
{
    public SocialHitBuilder SetSocialNetwork(string v) => Set("socialNetwork", v);
    public SocialHitBuilder SetSocialAction(string v) => Set("socialAction", v);
    public SocialHitBuilder SetSocialTarget(string v) => Set("socialTarget", v);
}
public class TimingHitBuilder : HitBuilder<TimingHitBuilder>
{
    public TimingHitBuilder SetTimingCategory(string v) => Set("timingCategory", v);
    public TimingHitBuilder SetTimingInterval(long v) => Set("timingInterval", v);
    public TimingHitBuilder SetTimingName(string v) => Set("timingName", v);
    public TimingHitBuilder SetTimingLabel(string v) => Set("timingLabel", v);
}
