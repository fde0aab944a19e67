// Stand-ins for the analytics SDKs that the project calls: Facebook (Facebook.Unity.FB), Firebase (Firebase.Analytics),
// AppsFlyer (AppsFlyer, AppsFlyerTrackerCallbacks) and Google Analytics v4 (GoogleAnalyticsV4 and its hit builders).
// Nothing is sent anywhere: events are kept in memory (Logged lists) and written to the debug log.
// AppsFlyer answers loadConversionData by calling the tracker back with an organic install on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        /// <summary>Events "logged" so far (name, value, parameters).</summary>
        public static readonly List<(string name, float? value, Dictionary<string, object> parameters)> Logged = new List<(string, float?, Dictionary<string, object>)>();
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => false;
        public static string AppId { get; private set; }
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) EngineLoop.Post(() => onInitComplete());
        }
        public static void Init(string appId, InitDelegate onInitComplete = null) { AppId = appId; Init(onInitComplete); }
        public static void ActivateApp() { }
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Logged.Add((logEvent, valueToSum, parameters));
            Debug.Log($"[FB] {logEvent} {valueToSum}");
        }
        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Logged.Add(("fb_mobile_purchase", logPurchase, parameters));
            Debug.Log($"[FB] purchase {logPurchase} {currency}");
        }
        public static void LogPurchase(decimal logPurchase, string currency = null, Dictionary<string, object> parameters = null) => LogPurchase((float)logPurchase, currency, parameters);
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }
        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }
    }

    public static class FirebaseAnalytics
    {
        /// <summary>Events "logged" so far and the user properties set.</summary>
        public static readonly List<(string name, Parameter[] parameters)> Logged = new List<(string, Parameter[])>();
        public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();
        public static void LogEvent(string name) => Log(name);
        public static void LogEvent(string name, string parameterName, string parameterValue) => Log(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, long parameterValue) => Log(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, int parameterValue) => Log(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, double parameterValue) => Log(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, params Parameter[] parameters) => Log(name, parameters);
        static void Log(string name, params Parameter[] parameters) { Logged.Add((name, parameters)); Debug.Log("[Firebase] " + name); }
        public static void SetUserProperty(string name, string property) => UserProperties[name] = property;
        public static void SetUserId(string userId) => UserProperties["user_id"] = userId;
        public static void SetAnalyticsCollectionEnabled(bool enabled) { }
        public static void SetCurrentScreen(string screenName, string screenClass) { }
    }
}

/// <summary>AppsFlyer SDK stand-in: keeps the settings and events; loadConversionData calls the tracker back (organic install).</summary>
public static class AppsFlyer
{
    public static readonly List<(string name, Dictionary<string, string> values)> Tracked = new List<(string, Dictionary<string, string>)>();
    public static string AppsFlyerKey { get; private set; }
    public static string AppId { get; private set; }
    public static string CustomerUserId { get; private set; }
    static readonly string s_Id = DateTime.UtcNow.Ticks.ToString() + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
    /// <summary>What loadConversionData answers (an organic install unless a host sets otherwise).</summary>
    public static string ConversionData = "{\"af_status\":\"Organic\",\"af_message\":\"organic install\",\"is_first_launch\":true}";

    public static void setAppsFlyerKey(string key) => AppsFlyerKey = key;
    public static void setAppID(string appId) => AppId = appId;
    public static void setCustomerUserID(string id) => CustomerUserId = id;
    public static void setIsDebug(bool debug) { }
    public static void setIsSandbox(bool sandbox) { }
    public static void setCurrencyCode(string code) { }
    public static void init(string key) => AppsFlyerKey = key;
    public static void trackAppLaunch() { }
    public static string getAppsFlyerId() => s_Id;
    public static void trackEvent(string eventName, string eventValue) => trackRichEvent(eventName, new Dictionary<string, string> { { eventName, eventValue } });
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Tracked.Add((eventName, eventValues));
        Debug.Log("[AppsFlyer] " + eventName);
    }
    public static void loadConversionData(string callbackObject)
    {
        EngineLoop.Post(() =>
        {
            var trackers = UnityEngine.Object.FindObjectsOfType<AppsFlyerTrackerCallbacks>(true);
            var go = GameObject.Find(callbackObject);
            foreach (var t in trackers) t.didReceiveConversionData(ConversionData);
            if (trackers.Length == 0 && go != null) go.SendMessage("didReceiveConversionData", ConversionData, SendMessageOptions.DontRequireReceiver);
        });
    }
    public static void getConversionData() => loadConversionData("AppsFlyerTrackerCallbacks");
    public static void validateReceipt(string publicKey, string purchaseData, string signature, string price, string currency, Dictionary<string, string> extraParams) { }
}

/// <summary>The AppsFlyer plugin's callback object; it raises the project's conversion-data events.</summary>
public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
    public event Action<string> ConvertionDataReceived;
    public event Action<string> ConvertionDataReceiveFailed;
    public event Action<string> AppOpenAttributionReceived;
    public void didReceiveConversionData(string conversionData) { Debug.Log("AppsFlyer conversion data: " + conversionData); ConvertionDataReceived?.Invoke(conversionData); }
    public void didReceiveConversionDataWithError(string error) { Debug.Log("AppsFlyer conversion error: " + error); ConvertionDataReceiveFailed?.Invoke(error); }
    public void didFinishValidateReceipt(string validateResult) { }
    public void didFinishValidateReceiptWithError(string error) { }
    public void onAppOpenAttribution(string validateResult) => AppOpenAttributionReceived?.Invoke(validateResult);
    public void onAppOpenAttributionFailure(string error) { }
    public void onInAppBillingSuccess() { }
    public void onInAppBillingFailure(string error) { }
}

/// <summary>Google Analytics v4 plugin stand-in: keeps its settings and the hits "logged".</summary>
public class GoogleAnalyticsV4 : MonoBehaviour
{
    public enum DebugMode { ERROR, WARNING, INFO, VERBOSE }
    public static GoogleAnalyticsV4 instance;
    public readonly List<object> Hits = new List<object>();
    public string androidTrackingCode, IOSTrackingCode, otherTrackingCode, productName, bundleIdentifier, bundleVersion;
    public int dispatchPeriod = 5;
    public int sampleFrequency = 100;
    public DebugMode logLevel = DebugMode.ERROR;
    public bool anonymizeIP, UncaughtExceptionReporting, sendLaunchEvent, dryRun, enableAdId;
    public int sessionTimeout = 1800;
    public string UserIDOverride { get; private set; }
    public string TrackingCode { get; private set; }
    public bool SessionStarted { get; private set; }
    void Awake() { instance = this; }
    public void Init() { }
    public void SetUserIDOverride(string userId) => UserIDOverride = userId;
    public void SetTrackingCode(string code) => TrackingCode = code;
    public void StartSession() => SessionStarted = true;
    public void StopSession() => SessionStarted = false;
    public void DispatchHits() { }
    public void SetOnTracker(string key, object value) { }
    void Log(object hit) { Hits.Add(hit); if (logLevel == DebugMode.VERBOSE) Debug.Log("[GA] " + hit); }
    public void LogScreen(string title) => Log(new AppViewHitBuilder().SetScreenName(title));
    public void LogScreen(AppViewHitBuilder builder) => Log(builder);
    public void LogEvent(string category, string action, string label, long value) => Log(new EventHitBuilder().SetEventCategory(category).SetEventAction(action).SetEventLabel(label).SetEventValue(value));
    public void LogEvent(EventHitBuilder builder) => Log(builder);
    public void LogTransaction(TransactionHitBuilder builder) => Log(builder);
    public void LogItem(ItemHitBuilder builder) => Log(builder);
    public void LogException(string exceptionDescription, bool isFatal) => Log(new ExceptionHitBuilder().SetExceptionDescription(exceptionDescription).SetFatal(isFatal));
    public void LogException(ExceptionHitBuilder builder) => Log(builder);
    public void LogSocial(SocialHitBuilder builder) => Log(builder);
    public void LogTiming(TimingHitBuilder builder) => Log(builder);
}

/// <summary>Google Analytics hit builder: collects its fields in a dictionary.</summary>
public abstract class HitBuilder<T> where T : HitBuilder<T>
{
    protected readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
    readonly Dictionary<int, string> m_Dimensions = new Dictionary<int, string>();
    readonly Dictionary<int, float> m_Metrics = new Dictionary<int, float>();
    protected T Set(string key, object value) { Fields[key] = value; return (T)this; }
    public T SetCustomDimension(int dimensionNumber, string value) { m_Dimensions[dimensionNumber] = value; return (T)this; }
    public Dictionary<int, string> GetCustomDimensions() => m_Dimensions;
    public T SetCustomMetric(int metricNumber, string value) { float.TryParse(value, out var f); m_Metrics[metricNumber] = f; return (T)this; }
    public T SetCustomMetric(int metricNumber, float value) { m_Metrics[metricNumber] = value; return (T)this; }
    public Dictionary<int, float> GetCustomMetrics() => m_Metrics;
    public T SetCampaignName(string v) => Set("campaignName", v);
    public T SetCampaignSource(string v) => Set("campaignSource", v);
    public T SetCampaignMedium(string v) => Set("campaignMedium", v);
    public abstract T GetThis();
    public abstract T Validate();
    public override string ToString() => GetType().Name + "{" + string.Join(", ", Fields.Select(f => f.Key + "=" + f.Value).Concat(m_Dimensions.Select(d => "cd" + d.Key + "=" + d.Value))) + "}";
}
public class AppViewHitBuilder : HitBuilder<AppViewHitBuilder>
{
    public AppViewHitBuilder SetScreenName(string v) => Set("screenName", v);
    public override AppViewHitBuilder GetThis() => this;
    public override AppViewHitBuilder Validate() => this;
}
public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
    public EventHitBuilder SetEventCategory(string v) => Set("eventCategory", v);
    public EventHitBuilder SetEventAction(string v) => Set("eventAction", v);
    public EventHitBuilder SetEventLabel(string v) => Set("eventLabel", v);
    public EventHitBuilder SetEventValue(long v) => Set("eventValue", v);
    public override EventHitBuilder GetThis() => this;
    public override EventHitBuilder Validate() => this;
}
public class ExceptionHitBuilder : HitBuilder<ExceptionHitBuilder>
{
    public ExceptionHitBuilder SetExceptionDescription(string v) => Set("exceptionDescription", v);
    public ExceptionHitBuilder SetFatal(bool v) => Set("fatal", v);
    public override ExceptionHitBuilder GetThis() => this;
    public override ExceptionHitBuilder Validate() => this;
}
public class TransactionHitBuilder : HitBuilder<TransactionHitBuilder>
{
    public TransactionHitBuilder SetTransactionID(string v) => Set("transactionID", v);
    public TransactionHitBuilder SetAffiliation(string v) => Set("affiliation", v);
    public TransactionHitBuilder SetRevenue(double v) => Set("revenue", v);
    public TransactionHitBuilder SetTax(double v) => Set("tax", v);
    public TransactionHitBuilder SetShipping(double v) => Set("shipping", v);
    public TransactionHitBuilder SetCurrencyCode(string v) => Set("currencyCode", v);
    public override TransactionHitBuilder GetThis() => this;
    public override TransactionHitBuilder Validate() => this;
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
    public override ItemHitBuilder GetThis() => this;
    public override ItemHitBuilder Validate() => this;
}
public class SocialHitBuilder : HitBuilder<SocialHitBuilder>
{
    public SocialHitBuilder SetSocialNetwork(string v) => Set("socialNetwork", v);
    public SocialHitBuilder SetSocialAction(string v) => Set("socialAction", v);
    public SocialHitBuilder SetSocialTarget(string v) => Set("socialTarget", v);
    public override SocialHitBuilder GetThis() => this;
    public override SocialHitBuilder Validate() => this;
}
public class TimingHitBuilder : HitBuilder<TimingHitBuilder>
{
    public TimingHitBuilder SetTimingCategory(string v) => Set("timingCategory", v);
    public TimingHitBuilder SetTimingInterval(long v) => Set("timingInterval", v);
    public TimingHitBuilder SetTimingName(string v) => Set("timingName", v);
    public TimingHitBuilder SetTimingLabel(string v) => Set("timingLabel", v);
    public override TimingHitBuilder GetThis() => this;
    public override TimingHitBuilder Validate() => this;
}
