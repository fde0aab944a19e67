// Stand-ins for Helpshift (HelpshiftSdk), eageramoeba.DeviceRating, the Google Play Games plugin types that the tree lacks
// (PlayGamesLocalUser, PlayGamesClientConfiguration, PlatformConfiguration, CommonStatusCodes, PlayerStats and the JNI binding's
// PendingResult/GoogleApiClient/Status/Stats_LoadPlayerStatsResultObject) and Unity Standard Assets' BloomOptimized.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Helpshift
{
    /// <summary>Support-desk SDK: keeps the install settings and login, records and logs what was shown, answers "no unread messages".</summary>
    public class HelpshiftSdk
    {
        static HelpshiftSdk s_Instance;
        public static HelpshiftSdk getInstance() => s_Instance ?? (s_Instance = new HelpshiftSdk());
        public string ApiKey { get; private set; }
        public string Domain { get; private set; }
        public string AppId { get; private set; }
        public string UserId { get; private set; }
        public string UserName { get; private set; }
        public readonly List<object> Shown = new List<object>();
        public void install(string apiKey, string domainName, string appId, Dictionary<string, object> configMap) { ApiKey = apiKey; Domain = domainName; AppId = appId; }
        public void login(string identifier, string name, string email) { UserId = identifier; UserName = name; }
        public void logout() { UserId = null; UserName = null; }
        public int requestUnreadMessagesCount(bool isAsync) => 0;
        public void showFAQsWithMeta(Dictionary<string, object> configMap) => Show("FAQs", configMap);
        public void showSingleFAQWithMeta(string questionPublishId, Dictionary<string, object> configMap) => Show("FAQ " + questionPublishId, configMap);
        public void showConversationWithMeta(Dictionary<string, object> configMap) => Show("conversation", configMap);
        public void showDynamicForm(string title, Dictionary<string, object>[] flows) => Show("form " + title, flows);
        /// <summary>The desk's own window is not on the host: what it would show goes to the log.</summary>
        void Show(string what, object meta) { Shown.Add(meta); Debug.Log("[Helpshift] " + what + " for user " + UserId + " '" + UserName + "'"); }
    }
}

namespace eageramoeba.DeviceRating
{
    /// <summary>Device benchmark: scores this host from its processor count and memory (a desktop scores high).</summary>
    public class DeviceRating : MonoBehaviour
    {
        const float LowDeviceScore = 30;
        public float averageScore = -1;
        public static bool IsLowDevice { get; private set; }
        public void DetectScore()
        {
            averageScore = Mathf.Clamp(SystemInfo.processorCount * 10f + SystemInfo.systemMemorySize / 256f, 0, 100);
            IsLowDevice = averageScore < LowDeviceScore;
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
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
        SuccessCached = -1, Success = 0, ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3, SignInRequired = 4,
        InvalidAccount = 5, ResolutionRequired = 6, NetworkError = 7, InternalError = 8, ServiceInvalid = 9, DeveloperError = 10,
        LicenseCheckFailed = 11, Error = 13, Interrupted = 14, Timeout = 15, Canceled = 16, ApiNotConnected = 17
    }

    /// <summary>Player statistics (the host has none).</summary>
    public class PlayerStats { }

    /// <summary>Sign-in configuration of the Play Games client.</summary>
    public struct PlayGamesClientConfiguration { }
}

namespace GooglePlayGames.Native.PInvoke
{
    /// <summary>Native platform configuration handle (no native library on the host).</summary>
    public abstract class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>JNI-binding handles of the Google API client: nothing is connected or pending on the host.</summary>
    public class PendingResult<R> { }
    public class GoogleApiClient { }

    /// <summary>Status of a Google API call; on the host every call reports "API not connected".</summary>
    public class Status
    {
        public int getStatusCode() => 17;
        public string getStatusMessage() => "API not connected";
        public bool isSuccess() => false;
        public bool isCanceled() => false;
        public bool isInterrupted() => false;
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>JNI-binding object for a loaded player stats result (never produced on the host).</summary>
    public class Stats_LoadPlayerStatsResultObject { }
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
    }
}
