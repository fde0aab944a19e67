/*
 * Sends error reports to three remote sinks: client statistics, a log server through HTTP form
 * posts, and analytics. It also keeps small histories of recent errors. The first reloadable error
 * sets Blocked, and from then until Reset, only crash reports and direct SendErrorToFlog calls
 * still go out. Notify errors, log errors and log warnings are deduplicated by key and capped at
 * five entries each. Warnings are recorded but never sent, yet all three histories travel with any
 * report whose sendState is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Core.Statistics;
using SA.Shared.Logic.Statistics.Events;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.TdEnums;
using UnityEngine;

namespace Core.ErrorHandling
{
	public static partial class ErrorReporter
	{
		/// <summary>
		/// Per-history cap. When a history is full, the first key in the dictionary's enumeration
		/// order is removed before the new entry is added, so the count stays at five.
		/// </summary>
		private const int ErrorLimitForType = 5;

		public static bool NoSendStatisticsErrorInSession;

		private static readonly Dictionary<string, ErrorInfo> LogWarnings = new Dictionary<string, ErrorInfo>();
		private static readonly Dictionary<string, ErrorInfo> NotifyErrors = new Dictionary<string, ErrorInfo>();
		private static readonly Dictionary<string, ErrorInfo> LogErrors = new Dictionary<string, ErrorInfo>();

		/// <summary>
		/// Set by the first SendReloadableError and cleared only by Reset.
		/// </summary>
		public static bool Blocked { get; private set; }

		private static bool IsDebugOrEditor
		{
			get { return MainApplication.DebugProvider.IsDebugBuild || GameSettings.ApplicationSettings.IsEditor; }
		}

		public static void Reset()
		{
			Blocked = false;
			LogWarnings.Clear();
			NotifyErrors.Clear();
			LogErrors.Clear();
			NoSendStatisticsErrorInSession = false;
		}

		/// <summary>
		/// Produces three labelled sections with one "time: name:message" line per stored entry;
		/// this text is what the "state" form field carries.
		/// </summary>
		public static string GetLogs()
		{
			if (LogErrors == null)
			{
				return string.Empty;
			}

			string logs = string.Empty;
			logs = logs + "LogErrors: " + GetContents(LogErrors) + "\n";
			logs = logs + "LogWarnings: " + GetContents(LogWarnings) + "\n";
			logs = logs + "NotifyErrors: " + GetContents(NotifyErrors) + "\n";
			return logs;
		}

		private static string GetContents(Dictionary<string, ErrorInfo> target)
		{
			string contents = string.Empty;
			foreach (KeyValuePair<string, ErrorInfo> pair in target)
			{
				if (pair.Value != null)
				{
					contents = contents + "\n" + pair.Value.GetContents();
				}
			}
			return contents;
		}

		public static void SendSupportMessage()
		{
			try
			{
				// Goes straight to the log server with state attached, bypassing Blocked and the
				// internet check.
				SendErrorToFlog("Support", "Auto Report", "User Pressed Helpshift", string.Empty, string.Empty, true);
			}
			catch (Exception e)
			{
				Debug.LogWarning("Error sending support message to Flog statistics " + e);
			}
		}

		public static void SendReloadableError(string errorType, string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace)
		{
			if (Blocked)
			{
				if (IsDebugOrEditor)
				{
					Debug.Log("Blocked 'GameReloadableException' " + errorType + " due to previous reloadable error. Contents : " + errorMessage);
				}
				return;
			}

			// Blocked is set before sending, so it holds even when sending fails, and every later
			// reloadable error is dropped.
			Blocked = true;
			try
			{
				SendErrorToRemote(errorType, errorName32Symbols, errorMessage, innerExceptionMesage, stackTrace, true);
			}
			catch (Exception e)
			{
				if (IsDebugOrEditor)
				{
					Debug.Log("Failed sending error report : " + e);
				}
			}
		}

		public static void SendNotifyError(string errorType, string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace)
		{
			if (Blocked)
			{
				if (IsDebugOrEditor)
				{
					Debug.Log("Blocked 'GameNotifyingException' " + errorType + " due to previous reloadable error. Contents : " + errorMessage);
				}
				return;
			}

			try
			{
				// Keyed by errorType, so a second notify error of the same type is dropped even
				// with a different message, until it is evicted or Reset runs.
				if (NotifyErrors == null || NotifyErrors.ContainsKey(errorType))
				{
					if (IsDebugOrEditor)
					{
						Debug.Log("Blocked 'GameNotifyingException' " + errorType + " due to duplication or invalid state.");
					}
					return;
				}

				if (NotifyErrors.Count >= ErrorLimitForType)
				{
					NotifyErrors.Remove(NotifyErrors.Keys.ElementAt(0));
				}

				SendErrorToRemote(errorType, errorName32Symbols, errorMessage, innerExceptionMesage, stackTrace, true);
				// The entry is added after SendErrorToRemote returns, so when offline nothing is
				// sent but the type still counts as reported.
				NotifyErrors.Add(errorType, new ErrorInfo(DateTime.UtcNow, errorName32Symbols, errorMessage));
			}
			catch (Exception e)
			{
				if (IsDebugOrEditor)
				{
					Debug.Log("Failed sending error report : " + e);
				}
			}
		}

		/// <summary>
		/// Crash reports ignore Blocked and keep no history, and they are sent without state.
		/// </summary>
		public static void SendCrashReport(string errorType, string errorName32Symbols = null, string errorMessage = null, string innerExceptionMesage = null, string stackTrace = null)
		{
			try
			{
				SendErrorToRemote(errorType, errorName32Symbols, errorMessage, innerExceptionMesage, stackTrace, false);
			}
			catch (Exception e)
			{
				if (IsDebugOrEditor)
				{
					Debug.Log("Failed sending error report : " + e);
				}
			}
		}

		public static void RegisterLogWarning(string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace)
		{
			if (Blocked)
			{
				if (IsDebugOrEditor)
				{
					Debug.Log("Blocked LogWarning due to previous reloadable error. Contents : " + errorMessage);
				}
				return;
			}

			try
			{
				// Keyed by message text. The warning is only stored for GetLogs and never sent
				// anywhere.
				if (LogWarnings == null || LogWarnings.ContainsKey(errorMessage))
				{
					if (IsDebugOrEditor)
					{
						Debug.Log("Blocked LogWarning due to duplication on invalid state. Contents : " + errorMessage);
					}
					return;
				}

				if (LogWarnings.Count >= ErrorLimitForType)
				{
					LogWarnings.Remove(LogWarnings.Keys.ElementAt(0));
				}

				LogWarnings.Add(errorMessage, new ErrorInfo(DateTime.UtcNow, errorName32Symbols, errorMessage));
			}
			catch (Exception e)
			{
				if (IsDebugOrEditor)
				{
					Debug.Log("Failed registering log warning : " + e);
				}
			}
		}

		public static void SendLogError(string errorType, string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace)
		{
			if (Blocked)
			{
				if (IsDebugOrEditor)
				{
					Debug.Log("Blocked 'LogError' " + errorType + " due to previous reloadable error. Contents : " + errorMessage);
				}
				return;
			}

			try
			{
				// Keyed by message text, so the same log error is sent once until it is evicted or
				// Reset runs.
				if (LogErrors == null || LogErrors.ContainsKey(errorMessage))
				{
					if (IsDebugOrEditor)
					{
						Debug.Log("Blocked 'LogError' " + errorType + " due to duplication or invalid state. Contents : " + errorMessage);
					}
					return;
				}

				if (LogErrors.Count >= ErrorLimitForType)
				{
					LogErrors.Remove(LogErrors.Keys.ElementAt(0));
				}

				SendErrorToRemote(errorType, errorName32Symbols, errorMessage, innerExceptionMesage, stackTrace, false);
				LogErrors.Add(errorMessage, new ErrorInfo(DateTime.UtcNow, errorName32Symbols, errorMessage));
			}
			catch (Exception e)
			{
				if (IsDebugOrEditor)
				{
					Debug.Log("Failed sending error report : " + e);
				}
			}
		}

		/// <summary>
		/// Offline, no sink is tried. Each sink has its own try, so one failure does not stop the
		/// next, and sendState only affects the log-server post.
		/// </summary>
		private static void SendErrorToRemote(string errorType, string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace, bool sendState)
		{
			if (!NetworkOnlineChecker.IsHaveInternet)
			{
				return;
			}

			try
			{
				SendErrorToStatistics(errorType, errorName32Symbols, errorMessage, innerExceptionMesage, stackTrace);
			}
			catch (Exception e)
			{
				Debug.LogWarning("Error sending error report to common statistics " + e);
			}

			try
			{
				SendErrorToFlog(errorType, errorName32Symbols, errorMessage, innerExceptionMesage, stackTrace, sendState);
			}
			catch (Exception e)
			{
				Debug.LogWarning("Error sending error report to Flog statistics " + e);
			}

			try
			{
				SendErrorToGoogleAnalytics(errorMessage);
			}
			catch (Exception e)
			{
				Debug.LogWarning("Error sending error report to Flog statistics " + e);
			}
		}

		private static void SendErrorToGoogleAnalytics(string errorMessage)
		{
			MainApplication.Instance.Analytics.LogException(errorMessage, true);
		}

		private static void SendErrorToStatistics(string errorType, string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace)
		{
			ClientError clientError = ClientStatistics.CreateEvent<ClientError>();
			clientError.ErrorType = StringEnum.Create<ErrorType>(errorType);
			clientError.ErrorName = StringEnum.Create<ErrorName>(errorName32Symbols);
			clientError.Message = errorMessage;
			clientError.InnerMessage = innerExceptionMesage;
			if (!string.IsNullOrEmpty(stackTrace))
			{
				// Only the first 64 characters of the stack trace go to statistics; a null or
				// empty trace leaves the field unset.
				clientError.StackTrace = stackTrace.Length > 64 ? stackTrace.Substring(0, 64) : stackTrace;
			}
			ClientStatistics.PostEvent(clientError);
			MainApplication.Instance.MainStatistics.ForceProcessEvents();
		}

		/// <summary>
		/// Keeps only ASCII letters, so "Null_Ref 42!" becomes "NullRef". A null str throws when
		/// the loop starts.
		/// </summary>
		public static string RemoveSpecialCharacters(string str)
		{
			StringBuilder builder = new StringBuilder();
			foreach (char symbol in str)
			{
				if ((symbol >= 'A' && symbol <= 'Z') || (symbol >= 'a' && symbol <= 'z'))
				{
					builder.Append(symbol);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Posts the report to the log server. With sendState the recent error history (GetLogs)
		/// goes with it.
		/// </summary>
		public static void SendErrorToFlog(string errorType, string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace, bool sendState)
		{
			// An empty server URL means nothing is posted. The post runs as a coroutine on
			// MainApplication.Instance, so this returns before the server answers.
			string url = MainApplication.Instance.GetLogServerUrl();
			if (string.IsNullOrEmpty(url))
			{
				return;
			}

			WWWForm form = new WWWForm();
			// Null arguments are sent as empty fields.
			form.AddField("type", errorType ?? string.Empty);
			form.AddField("name", errorName32Symbols ?? string.Empty);
			form.AddField("message", errorMessage ?? string.Empty);
			form.AddField("inner", innerExceptionMesage ?? string.Empty);
			form.AddField("stack", stackTrace ?? string.Empty);
			if (sendState)
			{
				form.AddField("state", GetLogs());
			}
			MainApplication.Instance.StartCoroutine(SendPostEvent(url, form, null));
		}

		/// <summary>
		/// Reports a failed log-server post to the same server, without retrying.
		/// </summary>
		private static void SendFlogsSendError(string error)
		{
			string url = MainApplication.Instance.GetLogServerUrl();
			if (string.IsNullOrEmpty(url))
			{
				return;
			}

			WWWForm form = new WWWForm();
			form.AddField("type", "FlogsSendError");
			form.AddField("message", error ?? string.Empty);
			MainApplication.Instance.StartCoroutine(SendNoRetryPostEvent(url, form, null));
		}

		/// <summary>
		/// After the request completes, an error that WwwHelper does not recognize as a network
		/// error is reported once through SendFlogsSendError. tempGameObject is destroyed only when
		/// given; the callers here pass null.
		/// </summary>
		private static IEnumerator SendPostEvent(string url, WWWForm form, GameObject tempGameObject)
		{
			WWW post = new WWW(url, form);
			yield return post;

			string error = post.error;
			if (!string.IsNullOrEmpty(error) && !Client.Helpers.WwwHelper.TryRecognizeNetworkErrorMessage(error))
			{
				SendFlogsSendError(error);
			}

			if (tempGameObject != null)
			{
				UnityEngine.Object.Destroy(tempGameObject);
			}
		}

		/// <summary>
		/// A failure here is only written to the Unity log and is not posted again.
		/// </summary>
		private static IEnumerator SendNoRetryPostEvent(string url, WWWForm form, GameObject tempGameObject)
		{
			WWW post = new WWW(url, form);
			yield return post;

			string error = post.error;
			if (!string.IsNullOrEmpty(error))
			{
				Debug.LogError("Flogs (no retry) error: " + error);
			}

			if (tempGameObject != null)
			{
				UnityEngine.Object.Destroy(tempGameObject);
			}
		}

		/// <summary>
		/// Time, name and message of one recorded error. Time is UTC, and Type holds the
		/// errorName32Symbols passed in.
		/// </summary>
		private class ErrorInfo
		{
			public ErrorInfo(DateTime time, string type, string message)
			{
				Time = time;
				Type = type;
				Message = message;
			}

			private DateTime Time { get; set; }

			private string Type { get; set; }

			private string Message { get; set; }

			public string GetContents()
			{
				return Time.ToShortTimeString() + ": " + Type + ":" + Message;
			}
		}
	}
}
