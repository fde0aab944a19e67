/*
 * Static entry point for localized text. Init builds a StringsLibrary and registers GetString as
 * the NPC station localizer, the collection setters then swap in system and common tables, and
 * GetString resolves ids through that library. Assigning Lang stores the code and raises
 * OnLangChange so that subscribed label components refresh. It also formats durations, dates,
 * times and percentages with localized units and patterns. It picks a default language from saved
 * preferences or the OS language, and the file paths and culture are always derived from that
 * default rather than from Lang.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Core;
using UI.NDialogs;
using UI.NDialogs.DialogError;
using UnityEngine;
using SA.Shared.Client;

namespace QUATELOR.Localization
{
    public class NLocaleSystem
    {
        public static event Action OnLangChange;

        private static readonly StringFormatter StringsFormatter = new StringFormatter();

        /// <summary>
        /// Set during static initialization; if MainApplication.Instance is still null at that
        /// moment, this falls back to the OS language.
        /// </summary>
        private static string _currentLang = GetDefaultLang();

        private static StringsLibrary _stringsLibrary;

        public static StringsLibrary Library
        {
            get { return _stringsLibrary; }
        }

        public static string Lang
        {
            get { return _currentLang; }
            set { SetActiveLang(value); }
        }

        /// <summary>
        /// Must run before SetSystemCollection, SetCommonCollection or HasString, because they use
        /// _stringsLibrary without a null check; GetString alone tolerates a missing library by
        /// returning the id.
        /// </summary>
        public static void Init(NStringsCollection collection)
        {
            _stringsLibrary = new StringsLibrary(collection);
            ClientNpcStation.SetLocalizer(GetString);
        }

        public static void SetSystemCollection(NStringsCollection collection)
        {
            _stringsLibrary.SetSystemCollection(collection);
        }

        public static void SetCommonCollection(NStringsCollection collection)
        {
            _stringsLibrary.SetCommonCollection(collection);
        }

        public static bool HasString(string id)
        {
            return _stringsLibrary.Has(id);
        }

        public static string GetString(Enum id)
        {
            return GetString(id.ToString());
        }

        public static string GetString(string id)
        {
            // OnlyIDs mode shows raw ids in place of text, whatever the library holds.
            if (Lang == LocaleLang.OnlyIDs)
            {
                return id;
            }

            if (_stringsLibrary == null)
            {
                return id;
            }

            // Stored strings may contain the two characters backslash and n; these are turned into
            // real line breaks.
            return _stringsLibrary.Get(id).Replace(@"\n", "\n");
        }

        public static string GetString(string id, params object[] args)
        {
            // Uses standard composite formatting on the localized text, so {0}, {1} and so on in
            // the stored string take args in order.
            return string.Format(GetString(id), args);
        }

        public static string GetStringOrDefault(string id, string defaultId)
        {
            // Falls back to defaultId only when id is in neither collection; defaultId itself is
            // not checked.
            var targetId = HasString(id) ? id : defaultId;
            return GetString(targetId);
        }

        public static string GetFormattedString(string id, string dataToFormat)
        {
            // Every {tag} placeholder receives the same dataToFormat value, whatever the tag name.
            return StringsFormatter.FormatString(GetString(id), dataToFormat).Replace(@"\n", "\n");
        }

        public static string GetFormattedString(string id, Dictionary<string, string> dataToFormat)
        {
            return StringsFormatter.FormatString(GetString(id), dataToFormat).Replace(@"\n", "\n");
        }

        /// <summary>
        /// A unit is added when its letter set contains format as a substring. With the default
        /// "s", all four units pass, so every non-zero unit is written. Example: 1 day, 2 h, 0 min
        /// and 5.3 s gives 1, then 2, then 6, each followed by its localized unit, with the minutes
        /// skipped.
        /// </summary>
        public static string GetTimeSpanString(TimeSpan timeSpan, string format = "s")
        {
            // Negative spans are clamped, so they, like zero, produce an empty string because
            // every unit is zero.
            if (timeSpan < TimeSpan.Zero)
            {
                timeSpan = TimeSpan.Zero;
            }

            Func<int, string, string> timeConverter = (time, postfix) =>
                time > 0 ? $"{time} {postfix} " : string.Empty;
            // Any partial second rounds up to a whole one, so 4.2 s is shown as 5 s.
            if (timeSpan.Milliseconds > 0)
            {
                timeSpan = timeSpan.Add(new TimeSpan(TimeSpan.TicksPerSecond));
            }

            string res = string.Empty;

            const string fullFormat = "dhms";
            const string fullWithoutDaysFormat = "hms";
            const string msFormat = "ms";
            const string secondsFormat = "s";

            if (fullFormat.Contains(format))
            {
                res += timeConverter(timeSpan.Days, GetString("TimeShortDay"));
            }

            if (fullWithoutDaysFormat.Contains(format))
            {
                res += timeConverter(timeSpan.Hours, GetString("TimeShortHour"));
            }

            if (msFormat.Contains(format))
            {
                res += timeConverter(timeSpan.Minutes, GetString("TimeShortMinute"));
            }

            if (secondsFormat.Contains(format))
            {
                res += timeConverter(timeSpan.Seconds, GetString("TimeShortSecond"));
            }

            // Each unit adds a trailing space; only the last one is removed here.
            return res.TrimEnd(' ');
        }

        public static string GetSystemLocalizationFilePath()
        {
            var lang = GetDefaultLang();
            // For language "de" this yields EmbeddedSettings/Localization/SystemStrings_de.
            var path = string.Format("EmbeddedSettings/Localization/SystemStrings_{0}", lang);

            return path;
        }

        public static string GetCommonLocalizationFilePath()
        {
            var lang = GetDefaultLang();
            var path = string.Format("EmbeddedSettings/Localization/Strings_{0}", lang);

            return path;
        }

        /// <summary>
        /// Shows only the largest non-zero unit among days, hours and minutes. For example, 2 h 30
        /// min gives 2 with the hour unit. Anything under a minute after round-up gives an empty
        /// string; 59.5 s becomes 60.5 s and so shows 1 minute.
        /// </summary>
        public static string GetTimeSpanApproximationString(TimeSpan timeSpan)
        {
            if (timeSpan < TimeSpan.Zero)
            {
                timeSpan = TimeSpan.Zero;
            }

            Func<int, string, string> timeConverter = (time, postfix) =>
                time > 0 ? string.Format("{0}{1}{2} ", time, string.Format("{0}", string.Empty), postfix) : string.Empty;
            if (timeSpan.Milliseconds > 0)
            {
                timeSpan = timeSpan.Add(new TimeSpan(TimeSpan.TicksPerSecond));
            }

            string res = string.Empty;

            if (timeSpan.Days > 0)
            {
                res += timeConverter(timeSpan.Days, GetString("TimeShortDay"));
                return res.TrimEnd(' ');
            }

            if (timeSpan.Hours > 0)
            {
                res += timeConverter(timeSpan.Hours, GetString("TimeShortHour"));
                return res.TrimEnd(' ');
            }

            if (timeSpan.Minutes > 0)
            {
                res += timeConverter(timeSpan.Minutes, GetString("TimeShortMinute"));
                return res.TrimEnd(' ');
            }

            return string.Empty;
        }

        public static string GetDateString(DateTime date)
        {
            string dateString;

            try
            {
                // The pattern comes from the localized DateFormat string; if that pattern is
                // invalid, the catch uses a fixed pattern instead.
                dateString = date.ToLocalTime().ToString(GetString("DateFormat"));
            }
            catch (Exception ex)
            {
                uLogger.Log("Can't format date:" + date + "\n" + ex, uLogLevel.Warning);
                dateString = date.ToLocalTime().ToString("H:mm dd.MM.yyyy");
            }

            return dateString;
        }

        public static string GetTimeString(DateTime date)
        {
            string timeString;

            try
            {
                timeString = date.ToLocalTime().ToString(GetString("TimeFormat"));
            }
            catch (Exception ex)
            {
                uLogger.Log("Can't format date:" + date + "\n" + ex, uLogLevel.Warning);
                timeString = date.ToLocalTime().ToString("H:mm");
            }

            return timeString;
        }

        /// <summary>
        /// Only ru, en and de map to a specific culture. Other languages, or a culture the runtime
        /// cannot find, fall back to the current thread culture.
        /// </summary>
        public static CultureInfo GetCurrentCulture()
        {
            var lang = GetDefaultLang();

            try
            {
                switch (lang)
                {
                    case LocaleLang.Ru:
                        return new CultureInfo("RU-ru");

                    case LocaleLang.En:
                        return new CultureInfo("EN-us");

                    case LocaleLang.De:
                        return new CultureInfo("DE-de");
                }
            }
            catch (CultureNotFoundException ex)
            {
                Debug.LogWarning(ex.Message);
            }

            return CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// A non-empty saved preference wins over the OS language. Belarusian and Ukrainian map to
        /// ru, Portuguese maps to br, and any unlisted language maps to en.
        /// </summary>
        private static string GetDefaultLang()
        {
            if (MainApplication.Instance != null && !string.IsNullOrEmpty(MainApplication.Instance.Preferences.Language))
            {
                return MainApplication.Instance.Preferences.Language;
            }

            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                case SystemLanguage.Belarusian:
                case SystemLanguage.Ukrainian:
                    return LocaleLang.Ru;

                case SystemLanguage.German:
                    return LocaleLang.De;

                case SystemLanguage.French:
                    return LocaleLang.Fr;

                case SystemLanguage.Spanish:
                    return LocaleLang.Es;

                case SystemLanguage.Italian:
                    return LocaleLang.It;
                case SystemLanguage.Portuguese:
                    return LocaleLang.Br;
                default:
                    return LocaleLang.En;
            }
        }

        /// <summary>
        /// The event fires even when the new value equals the current one, so listeners refresh
        /// every time.
        /// </summary>
        private static void SetActiveLang(string lang)
        {
            _currentLang = lang;

            if (OnLangChange != null)
            {
                OnLangChange();
            }
        }

        /// <summary>
        /// Scales a fraction to a whole-number percentage, rounded; 0.456 gives "46".
        /// </summary>
        public static string ToPercentageString(float number)
        {
            return (number * 100f).ToString("F0");
        }
    }
}
