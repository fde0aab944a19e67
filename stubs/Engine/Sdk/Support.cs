// Stand-ins for Helpshift (HelpshiftSdk), eageramoeba.DeviceRating, the Google Play Games plugin types that the tree lacks
// (PlayGamesLocalUser, PlayGamesClientConfiguration, PlatformConfiguration, CommonStatusCodes, PlayerStats and the JNI binding's
// PendingResult/GoogleApiClient/Stats_LoadPlayerStatsResultObject) and Unity Standard Assets' BloomOptimized.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Helpshift
{
    /// <summary>Support-desk SDK: keeps the login and answers "no unread messages".</summary>
    public class HelpshiftSdk
    {
        static HelpshiftSdk s_Instance;
        public static HelpshiftSdk getInstance() => s_Instance ?? (s_Instance = new HelpshiftSdk());
        public string ApiKey { get; private set; }
        public string Domain { get; private set; }
        public string AppId { get; private set; }
        public string UserId { get; private set; }
        public string UserName { get; private set; }
        public readonly List<Dictionary<string, object>> ShownWithMeta = new List<Dictionary<string, object>>();
        public void install(string apiKey, string domainName, string appId) => install(apiKey, domainName, appId, null);
        public void install(string apiKey, string domainName, string appId, Dictionary<string, object> configMap) { ApiKey = apiKey; Domain = domainName; AppId = appId; }
        public void install() { }
        public void login(string identifier, string name, string email) { UserId = identifier; UserName = name; }
        public void logout() { UserId = null; UserName = null; }
        public int requestUnreadMessagesCount(bool isAsync) => 0;
        public void showFAQs() { }
        public void showFAQsWithMeta(Dictionary<string, object> configMap) => ShownWithMeta.Add(configMap);
        public void showSingleFAQ(string questionPublishId) { }
        public void showSingleFAQWithMeta(string questionPublishId, Dictionary<string, object> configMap) => ShownWithMeta.Add(configMap);
        public void showConversation() { }
        public void showDynamicForm(string title, Dictionary<string, object>[] flows) { }
        public void showConversationWithMeta(Dictionary<string, object> configMap) => ShownWithMeta.Add(configMap);
        public void registerDeviceToken(string deviceToken) { }
        public void setSDKLanguage(string locale) { }
    }
}

namespace eageramoeba.DeviceRating
{
    /// <summary>Device benchmark: scores this host from its processor count and memory (a desktop scores high).</summary>
    public class DeviceRating : MonoBehaviour
    {
        public float averageScore = -1;
        public float lowDeviceScore = 30;
        public static bool IsLowDevice { get; private set; }
        public bool scoreDetected => averageScore >= 0;
        public void DetectScore()
        {
            averageScore = Mathf.Clamp(SystemInfo.processorCount * 10f + SystemInfo.systemMemorySize / 256f, 0, 100);
            IsLowDevice = averageScore < lowDeviceScore;
        }
        public string GetDeviceInfo() => $"{SystemInfo.deviceModel}; {SystemInfo.operatingSystem}; cpu {SystemInfo.processorCount}; mem {SystemInfo.systemMemorySize}; score {averageScore}";
    }
}

namespace GooglePlayGames
{
    /// <summary>A Play Games user that is never signed in on the host.</summary>
    public class PlayGamesLocalUser : LocalUser
    {
        public string AvatarURL => "";
        public string Email => "";
        public string GetIdToken() => null;
        public void GetStats(Action<BasicApi.CommonStatusCodes, BasicApi.PlayerStats> callback) => callback?.Invoke(BasicApi.CommonStatusCodes.SignInRequired, new BasicApi.PlayerStats());
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
        SuccessCached = -1, Success = 0, ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3, SignInRequired = 4,
        InvalidAccount = 5, ResolutionRequired = 6, NetworkError = 7, InternalError = 8, ServiceInvalid = 9, DeveloperError = 10,
        LicenseCheckFailed = 11, Error = 13, Interrupted = 14, Timeout = 15, Canceled = 16, ApiNotConnected = 17, AuthApiInvalidCredentials = 3000,
        AuthApiAccessForbidden = 3001, AuthApiClientError = 3002, AuthApiServerError = 3003, AuthTokenError = 3004, AuthUrlResolution = 3005
    }

    public class PlayerStats
    {
        public int NumberOfPurchases { get; set; }
        public float AvgSessonLength { get; set; }
        public int DaysSinceLastPlayed { get; set; }
        public int NumberOfSessions { get; set; }
        public float SessPercentile { get; set; }
        public float SpendPercentile { get; set; }
        public float SpendProbability { get; set; }
        public float ChurnProbability { get; set; }
        public float HighSpenderProbability { get; set; }
        public float TotalSpendNext28Days { get; set; }
        public bool Valid => false;
    }

    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();
        public bool EnableSavedGames { get; private set; }
        public bool IsRequestingIdToken { get; private set; }
        public bool IsRequestingEmail { get; private set; }
        public bool IsRequestingAuthCode { get; private set; }
        public bool IsForcingRefresh { get; private set; }
        public bool IsHidingPopups { get; private set; }
        public string AccountName { get; private set; }
        public string[] Scopes { get; private set; }
        public class Builder
        {
            readonly List<string> m_Scopes = new List<string>();
            bool m_Saved, m_IdToken, m_Email, m_AuthCode, m_Refresh, m_Hide; string m_Account;
            public Builder EnableSavedGames() { m_Saved = true; return this; }
            public Builder RequestIdToken() { m_IdToken = true; return this; }
            public Builder RequestEmail() { m_Email = true; return this; }
            public Builder RequestServerAuthCode(bool forceRefresh) { m_AuthCode = true; m_Refresh = forceRefresh; return this; }
            public Builder AddOauthScope(string scope) { m_Scopes.Add(scope); return this; }
            public Builder SetAccountName(string accountName) { m_Account = accountName; return this; }
            public Builder WithInvitationDelegate(Delegate d) => this;
            public Builder WithMatchDelegate(Delegate d) => this;
            public Builder HidePopups() { m_Hide = true; return this; }
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration
            {
                EnableSavedGames = m_Saved, IsRequestingIdToken = m_IdToken, IsRequestingEmail = m_Email, IsRequestingAuthCode = m_AuthCode,
                IsForcingRefresh = m_Refresh, IsHidingPopups = m_Hide, AccountName = m_Account, Scopes = m_Scopes.ToArray()
            };
        }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    /// <summary>Native platform configuration handle (no native library on the host).</summary>
    public abstract class PlatformConfiguration : IDisposable
    {
        protected PlatformConfiguration(IntPtr selfPointer) { SelfPtr = selfPointer; }
        protected IntPtr SelfPtr { get; }
        public IntPtr AsHandle() => SelfPtr;
        public void Dispose() { }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>JNI-binding handle of a pending Google API result (nothing is pending on the host).</summary>
    public class PendingResult<R>
    {
        public R await() => default;
        public bool isCanceled() => true;
        public void cancel() { }
    }
    public class GoogleApiClient
    {
        public bool isConnected() => false;
        public void connect() { }
        public void disconnect() { }
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>JNI-binding object for the loaded player stats result (empty on the host).</summary>
    public class Stats_LoadPlayerStatsResultObject
    {
        public object getPlayerStats() => null;
        public object getStatus() => null;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>Bloom image effect: keeps its settings; no image is processed.</summary>
    [RequireComponent(typeof(Camera))]
    public class BloomOptimized : MonoBehaviour
    {
        public enum Resolution { Low = 0, High = 1 }
        public enum BlurType { Standard = 0, Sgx = 1 }
        [Range(0.0f, 1.5f)] public float threshold = 0.25f;
        [Range(0.0f, 2.5f)] public float intensity = 0.75f;
        [Range(0.25f, 5.5f)] public float blurSize = 1.0f;
        public Resolution resolution = Resolution.Low;
        [Range(1, 4)] public int blurIterations = 1;
        public BlurType blurType = BlurType.Standard;
        public Shader fastBloomShader;
        public bool CheckResources() => true;
    }
}
