/*
 * Serves URLs, platform, version, language and retry timing to the HTTP layer. URLs are read from
 * Config.Instance on each call, while version and retry delays come from the ApplicationSettings
 * passed in.
 */
using Core;
using GameSettings;
using SA.Configuration;
using UnityEngine;

namespace SA.Network
{
    /// <summary>
    /// The HTTP helper of the client: URLs come from Config.Instance, the retry delays from the
    /// application settings.
    /// </summary>
    public class SettingsHttpRequestHelper : IHttpRequestHelper
    {
        private readonly ApplicationSettings _settings;

        public SettingsHttpRequestHelper(ApplicationSettings settings)
        {
            _settings = settings;
        }

        public string GetUrl(UrlType urlType)
        {
            // Returns null until Config.Instance has been set, as InitConfigTask does.
            return Config.Instance != null ? Config.Instance.GetUrl(urlType) : null;
        }

        public string Platform
        {
            // Gives the name of Unity's RuntimePlatform value, for example Android.
            get { return Application.platform.ToString(); }
        }

        public string Version
        {
            get { return _settings.SharedLogicVersion; }
        }

        public string Lang
        {
            get
            {
                var app = MainApplication.Instance;
                // Falls back to en when there is no application or the stored language is empty.
                return app != null && !string.IsNullOrEmpty(app.Preferences.Language) ? app.Preferences.Language : "en";
            }
        }

        public int MaxRetries
        {
            // There is one retry per configured delay, so a missing delay list means no retries.
            get { return _settings.HttpRetryDelays != null ? _settings.HttpRetryDelays.Count : 0; }
        }

        public float GetRetryDelay(int retry)
        {
            var delays = _settings.HttpRetryDelays;
            if (delays == null || delays.Count == 0)
            {
                return 0f;
            }

            // The index is clamped into the list, so an index past the end reuses the last delay.
            // For example, with delays [1, 2, 5], retry 7 gives 5 and retry -1 gives 1.
            return delays[System.Math.Max(0, System.Math.Min(retry, delays.Count - 1))];
        }
    }
}
