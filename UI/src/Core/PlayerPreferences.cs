/*
 * Each property reads and writes one PlayerPrefs key with Prefix in front, so Language is stored
 * under "Pref_Language". Getters go to PlayerPrefs on every read, with no cache, and a missing key
 * gives the default written in the getter. Bools are stored as the ints 1 and 0 through the
 * private helpers. ChatRegion is the only setting that announces its changes.
 */
using System.Globalization;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;

namespace Core
{
    /// <summary>
    /// The player's local settings and crash flags, kept in PlayerPrefs. Setters write at once;
    /// Save flushes PlayerPrefs to storage.
    /// </summary>
    public class PlayerPreferences
    {
        /// <summary>
        /// Part of every stored key, so changing it would leave all earlier saved values unread.
        /// </summary>
        private const string Prefix = "Pref_";

        /// <summary>
        /// Published by the ChatRegion setter, and only when the new value differs from the stored
        /// one.
        /// </summary>
        public EventTrigger OnChatRegionChanged = new EventTrigger();

        public int ApplicationStartCount
        {
            get { return GetInt("ApplicationStartCount", 0); }
            set { SetInt("ApplicationStartCount", value); }
        }

        public int ApplicationFinishCount
        {
            get { return GetInt("ApplicationFinishCount", 0); }
            set { SetInt("ApplicationFinishCount", value); }
        }

        public string Language
        {
            get { return GetString("Language"); }
            set { SetString("Language", value); }
        }

        public Regions ChatRegion
        {
            // An unset key reads as RegionNone. The stored int is cast back without a range check,
            // so any stored number comes back as a Regions value.
            get { return (Regions)GetInt("ChatRegion", (int)Regions.RegionNone); }
            set
            {
                // The stored value is read before it is overwritten. Setting the same region again
                // still writes but publishes nothing.
                var changed = value != ChatRegion;
                SetInt("ChatRegion", (int)value);
                if (changed)
                {
                    OnChatRegionChanged.Publish();
                }
            }
        }

        public string AvatarUrl
        {
            get { return GetString("AvatarUrl"); }
            set { SetString("AvatarUrl", value); }
        }

        public bool MusicEnabled
        {
            get { return GetBool("MusicEnabled", true); }
            set { SetBool("MusicEnabled", value); }
        }

        public bool SoundEnabled
        {
            get { return GetBool("SoundEnabled", true); }
            set { SetBool("SoundEnabled", value); }
        }

        public bool BatterySaving
        {
            get { return GetBool("BatterySaving", false); }
            set { SetBool("BatterySaving", value); }
        }

        public bool ShowBattlePopups
        {
            get { return GetBool("ShowBattlePopups", true); }
            set { SetBool("ShowBattlePopups", value); }
        }

        public bool ShowEventPopups
        {
            get { return GetBool("ShowEventPopups", true); }
            set { SetBool("ShowEventPopups", value); }
        }

        public bool SendFleetVolumeTooltipShown
        {
            get { return GetBool("SendFleetVolumeTooltipShown", false); }
            set { SetBool("SendFleetVolumeTooltipShown", value); }
        }

        public bool SendFleetRapidfireTooltipShown
        {
            get { return GetBool("SendFleetRapidfireTooltipShown", false); }
            set { SetBool("SendFleetRapidfireTooltipShown", value); }
        }

        #region Uncaught exceptions

        /// <summary>
        /// Each platform keeps a flag, a reason and a trace. An unset flag reads false and unset
        /// texts read as empty strings.
        /// </summary>
        public bool UncaughtExceptionUnityFlag
        {
            get { return GetBool("UncaughtExceptionUnityFlag", false); }
            set { SetBool("UncaughtExceptionUnityFlag", value); }
        }

        public string UncaughtExceptionUnityReason
        {
            get { return GetString("UncaughtExceptionUnityReason"); }
            set { SetString("UncaughtExceptionUnityReason", value); }
        }

        public string UncaughtExceptionUnityTrace
        {
            get { return GetString("UncaughtExceptionUnityTrace"); }
            set { SetString("UncaughtExceptionUnityTrace", value); }
        }

        public bool UncaughtExceptionIosFlag
        {
            get { return GetBool("UncaughtExceptionIosFlag", false); }
            set { SetBool("UncaughtExceptionIosFlag", value); }
        }

        public string UncaughtExceptionIosReason
        {
            get { return GetString("UncaughtExceptionIosReason"); }
            set { SetString("UncaughtExceptionIosReason", value); }
        }

        public string UncaughtExceptionIosTrace
        {
            get { return GetString("UncaughtExceptionIosTrace"); }
            set { SetString("UncaughtExceptionIosTrace", value); }
        }

        public bool UncaughtExceptionAndroidFlag
        {
            get { return GetBool("UncaughtExceptionAndroidFlag", false); }
            set { SetBool("UncaughtExceptionAndroidFlag", value); }
        }

        public string UncaughtExceptionAndroidReason
        {
            get { return GetString("UncaughtExceptionAndroidReason"); }
            set { SetString("UncaughtExceptionAndroidReason", value); }
        }

        public string UncaughtExceptionAndroidTrace
        {
            get { return GetString("UncaughtExceptionAndroidTrace"); }
            set { SetString("UncaughtExceptionAndroidTrace", value); }
        }

        #endregion

        public bool IsGroupMuted(long groupId)
        {
            // Invariant culture keeps the key text the same on every device locale, so group 42 is
            // stored under "Pref_MutedGroup_42". Unmuting writes 0; it does not delete the key.
            return GetBool("MutedGroup_" + groupId.ToString(CultureInfo.InvariantCulture), false);
        }

        public void MuteGroup(long groupId, bool mute)
        {
            SetBool("MutedGroup_" + groupId.ToString(CultureInfo.InvariantCulture), mute);
        }

        public void Save()
        {
            // Setters already change PlayerPrefs in memory. Save writes them to storage now
            // instead of waiting for Unity to do it, for example on quit.
            PlayerPrefs.Save();
        }

        private static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(Prefix + key, defaultValue);
        }

        private static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(Prefix + key, value);
        }

        private static bool GetBool(string key, bool defaultValue)
        {
            // The default is converted to 1 or 0 so that a missing key gives it back. Any nonzero
            // stored int reads as true.
            return GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        private static void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        private static string GetString(string key)
        {
            // A missing key reads as the empty string.
            return PlayerPrefs.GetString(Prefix + key, string.Empty);
        }

        private static void SetString(string key, string value)
        {
            // null is stored as the empty string, so reading it back cannot be told apart from a
            // key that was never set.
            PlayerPrefs.SetString(Prefix + key, value ?? string.Empty);
        }
    }
}
