/*
 * Turns a duration given as seconds or as a TimeSpan into display text. The object and float
 * overloads read their argument as seconds and pass the resulting TimeSpan to the TimeSpan
 * extension. That extension picks a path by ValueFormatTime. Max keeps only the largest nonzero
 * unit with a localized suffix. Process and ProcessWithZeroDays build a clock-style string. Every
 * other value goes to NLocaleSystem.GetTimeSpanString with a one-letter format.
 */
using System;

using QUATELOR.Common.Helpers;
using QUATELOR.Localization;

namespace QUATELOR.Common {

	public static class TimeFormatHelper {

		private const string TimeShortDayLocale = "TimeShortDay";
		private const string TimeShortHourLocale = "TimeShortHour";
		private const string TimeShortMinuteLocale = "TimeShortMinute";
		private const string TimeShortSecondLocale = "TimeShortSecond";

		public static string ApplyFormatTime(object time, NFormatHelperEnums.ValueFormatTime valueFormatTime = NFormatHelperEnums.ValueFormatTime.Default) {
			var timeSpan = TimeSpan.FromSeconds(Convert.ToDouble(time));
			return ApplyFormatTime(timeSpan, valueFormatTime);
		}

		public static string ApplyFormatTime(float time, NFormatHelperEnums.ValueFormatTime valueFormatTime = NFormatHelperEnums.ValueFormatTime.Default) {
			var timeSpan = TimeSpan.FromSeconds(time);
			return ApplyFormatTime(timeSpan, valueFormatTime);
		}

		public static string ApplyFormatTime(this TimeSpan timeSpan, NFormatHelperEnums.ValueFormatTime valueFormatTime = NFormatHelperEnums.ValueFormatTime.Default) {
			if (valueFormatTime == NFormatHelperEnums.ValueFormatTime.Max) {
				return ApplyFormatTimeMax(timeSpan);
			}

			if (valueFormatTime == NFormatHelperEnums.ValueFormatTime.Process || valueFormatTime == NFormatHelperEnums.ValueFormatTime.ProcessWithZeroDays) {
				return ApplyFormatTimeForProcess(timeSpan, valueFormatTime);
			}

			// Only values other than Max, Process and ProcessWithZeroDays reach this point.
			var timeFormat = GetTimeFormat(valueFormatTime);
			var str = NLocaleSystem.GetTimeSpanString(timeSpan, timeFormat);
			return str;
		}

		/// <summary>
		/// Any value not listed here logs an error and still formats up to seconds, so the caller
		/// always gets a string.
		/// </summary>
		private static string GetTimeFormat(NFormatHelperEnums.ValueFormatTime valueFormatTime) {
			switch (valueFormatTime) {
				case NFormatHelperEnums.ValueFormatTime.UpToMinutes:
					return "m";
				case NFormatHelperEnums.ValueFormatTime.UpToSeconds:
				case NFormatHelperEnums.ValueFormatTime.Default:
					return "s";
				default:
					uLogger.Log("Error! ValueFormatTime " + valueFormatTime + " not implemented!", uLogLevel.Error);
					return "s";
			}
		}

		private static string ApplyFormatTimeForProcess(TimeSpan timeSpan, NFormatHelperEnums.ValueFormatTime valueFormatTime) {
			var showZeroDays = (valueFormatTime == NFormatHelperEnums.ValueFormatTime.ProcessWithZeroDays);
			if (timeSpan.Ticks < 0) {
				//Negative time is shown as 00:00:00, as client does not handle negative time very well
				timeSpan = new TimeSpan(0L);
			}

			// The rebuilt span drops sub-second ticks, so 59.9 seconds shows as 00:59.
			var shortTimeSpan = new TimeSpan(timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			string res;
			// Examples: 90061 s gives "1d 01:01:01" with an English day letter, 3725 s gives
			// "01:02:05" and 125 s gives "02:05". With ProcessWithZeroDays, 125 s gives "0d
			// 00:02:05".
			if (showZeroDays || timeSpan.Days >= 1) {
				res = string.Format("{0}{1} {2:D2}:{3:D2}:{4:D2}", shortTimeSpan.Days, GetDayLetter(), shortTimeSpan.Hours, shortTimeSpan.Minutes, shortTimeSpan.Seconds);
			} else if (timeSpan.Hours >= 1) {
				res = string.Format("{0:D2}:{1:D2}:{2:D2}", shortTimeSpan.Hours, shortTimeSpan.Minutes, shortTimeSpan.Seconds);
			} else {
				res = string.Format("{0:D2}:{1:D2}", shortTimeSpan.Minutes, shortTimeSpan.Seconds);
			}

			return res;
		}

		/// <summary>
		/// Chooses the day suffix from the current language code, with "d" as the fallback for any
		/// language other than the two listed.
		/// </summary>
		private static string GetDayLetter() {
			return NLocaleSystem.Lang == "de" ? "T" : (NLocaleSystem.Lang == "ru" ? "д" : "d");
		}

		/// <summary>
		/// Scans from days down to seconds and returns the first positive part with its localized
		/// short unit. For example, 3725 s has 0 days and 1 hour, so the result is "1" plus the
		/// TimeShortHour string, and the minutes and seconds are dropped. A zero or negative span
		/// gives an empty string.
		/// </summary>
		private static string ApplyFormatTimeMax(TimeSpan timeSpan) {
			var valueList = new[] { timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds };
			var nameList = new[] { TimeShortDayLocale, TimeShortHourLocale, TimeShortMinuteLocale, TimeShortSecondLocale };
			for (var i = 0; i < valueList.Length; i++) {
				var value = valueList[i];
				if (value > 0) {
					var name = nameList[i];
					return value + NLocaleSystem.GetString(name);
				}
			}
		    
			return string.Empty;
		}
	}
}
