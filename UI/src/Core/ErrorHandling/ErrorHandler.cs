/*
 * Funnels exceptions and Unity log messages into the game's error reporting. Init records the main
 * thread id and subscribes to Unity's log callback. Exceptions from other threads and queued log
 * entries wait in two lists under one lock until Update handles them on the main thread. Process
 * either restarts the preloader silently for reloadable errors during loading, or lets game
 * exceptions handle themselves and wraps others as silent errors, then sends statistics.
 * CheckAndLogUnhandledException reports crash data found in preferences or Unity crash reports.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Core.SceneLoader;
using Core.Statistics;
using Core.Storage;
using Core.Utilities.Other;
using SA.Common.SharedProviders.Reporter;
using UnityEngine;

namespace Core.ErrorHandling
{
	public static class ErrorHandler
	{
		/// <summary>
		/// Set by Init, which must run on the main thread because IsMainThread compares every
		/// caller with whichever thread called Init.
		/// </summary>
		private static int _mainThreadId;

		/// <summary>
		/// Guards both queues: LogCallback and Process may add from worker threads while Update
		/// drains them on the main thread.
		/// </summary>
		private static object _lockObject = new object();
		private static List<ErrorLog> _errorLogs = new List<ErrorLog>();
		private static List<Exception> _dispatchedExceptions = new List<Exception>();

		public static bool IsMainThread
		{
			get { return Thread.CurrentThread.ManagedThreadId == _mainThreadId; }
		}

		public static void Init()
		{
			_mainThreadId = Thread.CurrentThread.ManagedThreadId;
			Application.logMessageReceived += LogCallback;
		}

		public static void Uninit()
		{
			Application.logMessageReceived -= LogCallback;
		}

		public static void Process(Exception exception)
		{
			if (exception == null)
			{
				return;
			}

			// Off the main thread the exception is only queued, so everything below runs on the
			// main thread only, when Update calls back in.
			if (!IsMainThread)
			{
				lock (_lockObject)
				{
					_dispatchedExceptions.Add(exception);
				}
				return;
			}

			MainApplication application = MainApplication.Instance;
			MainApplicationState state = application.State;
			PreloaderManager preloader = application.PreloaderManager;

			// While the preloader is still loading and the state allows a silent reload, a
			// reloadable or connection error restarts loading from the current progress and is
			// neither reported nor shown.
			bool isReloadable = exception is ReloadableException || exception is ConnectionFailedException;
			if (preloader.IsLoading && isReloadable && state.CanReloadSilentOnInit)
			{
				state.SilentReloadStarted();
				// Running tasks are interrupted before Reload restarts loading from the saved
				// progress value.
				preloader.ForceInterruptTaskManager();
				preloader.Reload(preloader.CurrentProgress);
				return;
			}

			string reportMessage;
			// An IGameException does its own reporting and dialog through Process. Any other
			// exception becomes a silent game error whose short description is its message, whose
			// title is "type name + message" and whose message is its full ToString.
			IGameException gameException = exception as IGameException;
			if (gameException == null)
			{
				reportMessage = exception.GetType() + " " + exception.Message;
				GameError.Silent(GameErrorType.Excp, exception.Message, reportMessage, exception.ToString());
			}
			else
			{
				reportMessage = exception.Message;
				gameException.Process();
			}

			// Both branches end here, so every processed exception that was not silently reloaded
			// is counted in statistics and the shared action reporter.
			StatisticsHelper.SendVisibleClientError(exception.GetType().ToString(), exception.Message);
			SharedActionsReporter.Instance.Get().ReportMajor(ReportedUserActionType.Exception, reportMessage);
		}

		public static void Update()
		{
			// Must be called on the main thread, for example once per frame. Process is re-entered
			// while the lock is held, which works because a C# lock is reentrant on the same
			// thread.
			lock (_lockObject)
			{
				if (_dispatchedExceptions.Count > 0)
				{
					// A copy is iterated so the list can change during processing without breaking
					// enumeration; Clear then empties it afterwards.
					foreach (Exception exception in new List<Exception>(_dispatchedExceptions))
					{
						Process(exception);
					}
					_dispatchedExceptions.Clear();
				}

				if (_errorLogs.Count > 0)
				{
					try
					{
						// Processing a log can itself log warnings or errors, which re-enter
						// LogCallback on this thread and grow _errorLogs; the copy keeps that from
						// breaking the loop.
						foreach (ErrorLog log in new List<ErrorLog>(_errorLogs))
						{
							ProcessLogError(log.Condition, log.StackTrace, log.Type);
						}
					}
					catch (Exception e)
					{
						// One failing entry stops the rest of this batch, and the Clear below
						// still drops them.
						if (MainApplication.DebugProvider.IsDebugBuild)
						{
							Debug.LogWarning("Error processing errors : " + e);
						}
					}
					// Clear also removes any entries added while the copy was being processed.
					_errorLogs.Clear();
				}
			}
		}

		/// <summary>
		/// Unity calls this for each log message. Text starting with "Unhandled Exception" is sent
		/// at once and stored in preferences, whatever its type. Otherwise, only Error, Exception
		/// and Warning entries are queued for Update; Log and Assert messages are ignored here.
		/// </summary>
		private static void LogCallback(string condition, string stacktrace, LogType type)
		{
			if (condition.StartsWith("Unhandled Exception"))
			{
				MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Error", "Unhandled Exception", condition + " " + stacktrace);
				PlayerPreferences preferences = MainApplication.Instance.Preferences;
				// Only the first unhandled exception is kept: while the flag stays set, later ones
				// do not overwrite the saved reason and trace.
				if (!preferences.UncaughtExceptionUnityFlag)
				{
					preferences.UncaughtExceptionUnityFlag = true;
					preferences.UncaughtExceptionUnityReason = condition;
					preferences.UncaughtExceptionUnityTrace = stacktrace;
					preferences.Save();
				}
			}
			else if (type == LogType.Error || type == LogType.Exception || type == LogType.Warning)
			{
				lock (_lockObject)
				{
					_errorLogs.Add(new ErrorLog { Condition = condition, StackTrace = stacktrace, Type = type });
				}

				// Warnings are queued for local registration but not sent to the log client.
				if (type != LogType.Warning)
				{
					MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Error", type.ToString(), condition + " " + stacktrace);
				}
			}
		}

		/// <summary>
		/// Returns the text before the first dot of the first frame line that does not contain "at
		/// (", "at UnityEngine" or "at System", with spaces and a leading "at " removed. Example: "
		/// at Game.Player.Move ()" gives "  at Game", trimmed to "at Game", then "Game". It returns
		/// empty if no line qualifies or the line has no dot.
		/// </summary>
		public static string GetFileNameFromTrace(string stacktrace)
		{
			return GetFileNameFromTrace(stacktrace.Split('\n'), 0);
		}

		private static string GetFileNameFromTrace(string[] traces, int index)
		{
			string fileName = string.Empty;

			while (traces.Length > index
				&& (traces[index].Contains("at (") || traces[index].Contains("at UnityEngine") || traces[index].Contains("at System")))
			{
				index++;
			}

			if (traces.Length > index)
			{
				string line = traces[index];
				int dotIndex = line.IndexOf('.');
				if (dotIndex != -1)
				{
					fileName = line.Substring(0, dotIndex);
					// An empty or "Assert" prefix moves on to the next line recursively. If no
					// further line exists, "Assert" is returned as is.
					if (fileName == string.Empty || fileName == "Assert")
					{
						index++;
						if (traces.Length > index)
						{
							fileName = GetFileNameFromTrace(traces, index);
						}
					}
				}
			}

			fileName = fileName.Trim(' ');
			if (fileName.StartsWith("at "))
			{
				fileName = fileName.Substring(3);
			}
			return fileName;
		}

		/// <summary>
		/// Exception logs become a ReloadableException. For "NullReferenceException: Object
		/// reference…" with a top frame "  at Game.Player.Move ()", the description is
		/// "Game_NullReference", the unique id is "Excp_Game_NullReference" and the title is
		/// "Exception.Game_NullReference". Errors and warnings go to ErrorReporter instead.
		/// </summary>
		private static void ProcessLogError(string condition, string stacktrace, LogType type)
		{
			if (type == LogType.Exception)
			{
				string shortCondition = condition;
				if (!string.IsNullOrEmpty(shortCondition))
				{
					shortCondition = shortCondition.Replace("Exception: ", string.Empty);
				}

				string exceptionName = string.Empty;
				string fileName = string.Empty;
				// Failures while parsing the trace or condition are swallowed, leaving empty names
				// so the fallback description is used.
				try
				{
					fileName = GetFileNameFromTrace(stacktrace);
					int colonIndex = condition.IndexOf(":", StringComparison.Ordinal);
					if (colonIndex != -1 && colonIndex < condition.Length)
					{
						exceptionName = condition.Substring(0, colonIndex);
						exceptionName = exceptionName.Replace("Exception", string.Empty);
					}
				}
				catch (Exception)
				{
				}

				string description;
				if (!string.IsNullOrEmpty(exceptionName) && !string.IsNullOrEmpty(fileName))
				{
					description = fileName + "_" + exceptionName;
				}
				else
				{
					// Without both names, the condition with "Exception: " removed is passed to
					// TrimByLength with a limit of 50 and ".." as the marker.
					description = StringUtilities.TrimByLength(shortCondition, 50, "..");
				}

				Process(new ReloadableException(GameErrorType.Excp, GameErrorType.Excp + "_" + description, type + "." + description, condition, stacktrace));
				MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Error", type + "." + description, condition + " " + stacktrace);
			}
			else
			{
				// Blank conditions are reported as "EmptyLog", and three known messages are
				// dropped entirely. Errors are sent, while warnings are only registered in
				// ErrorReporter's local history.
				if (string.IsNullOrEmpty(condition.Trim(' ')))
				{
					condition = "EmptyLog";
				}

				if (condition.Contains("Stale touch"))
				{
					return;
				}
				if (condition.StartsWith("Coroutine couldn't be started because the"))
				{
					return;
				}
				if (condition.StartsWith("No social target provided"))
				{
					return;
				}

				if (type == LogType.Error)
				{
					ErrorReporter.SendLogError(GameErrorType.LogError.ToString(), GameErrorType.LogError.ToString(), condition, string.Empty, stacktrace);
				}
				else if (type == LogType.Warning)
				{
					ErrorReporter.RegisterLogWarning("LogWarning", condition, string.Empty, stacktrace);
				}
			}
		}

		/// <summary>
		/// Needs MainApplication.Instance.Preferences. The unexpected-quit check runs on every
		/// platform, the Unity crash reports and the stored iOS crash only on iPhone, and the
		/// stored Android crash only on Android.
		/// </summary>
		public static void CheckAndLogUnhandledException()
		{
			CheckUnexpectedQuit();

			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				CheckUnityCrashReports();
				CheckIosUncaughtException();
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				CheckAndroidUncaughtException();
			}
		}

		private static void CheckUnityCrashReports()
		{
			// Each report is logged and sent inside its own try, so one failure does not stop the
			// others. RemoveAll afterwards discards them so a later call does not find them again.
			foreach (CrashReport report in CrashReport.reports)
			{
				try
				{
					uLogger.Log("Found a crash report\nTime: " + report.time + "\nReport:\n" + report.text, uLogLevel.Warning, "Crash");
					string errorType = GameErrorType.Sys_CrashReport.ToString();
					string message = "Time: " + report.time + "\nReport:\n" + report.text;
					ErrorReporter.SendCrashReport(errorType, null, message, null, null);
					MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Error", "Sys_CrashReport", "Time: " + report.time + " Report: " + report.text);
				}
				catch (Exception e)
				{
					if (MainApplication.DebugProvider.IsDebugBuild)
					{
						Debug.Log("Crash report fail : " + e);
					}
				}
			}
			CrashReport.RemoveAll();
		}

		private static void CheckIosUncaughtException()
		{
			PlayerPreferences preferences = MainApplication.Instance.Preferences;
			if (preferences.UncaughtExceptionIosFlag)
			{
				try
				{
					string reason = preferences.UncaughtExceptionIosReason;
					string trace = preferences.UncaughtExceptionIosTrace;
					uLogger.Log("Found an iOS-crash " + reason + "\nTrace: " + trace, uLogLevel.Warning);
					MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Error", "iOS-crash", reason + " Trace: " + trace);
					ErrorReporter.SendCrashReport(GameErrorType.Sys_UnhandledCrash.ToString(), null, reason, null, trace);
				}
				catch (Exception e)
				{
					if (MainApplication.DebugProvider.IsDebugBuild)
					{
						Debug.Log("Crash report fail : " + e);
					}
				}
			}

			// The stored crash is cleared whether or not sending succeeded.
			preferences.UncaughtExceptionIosFlag = false;
			preferences.UncaughtExceptionIosReason = string.Empty;
			preferences.UncaughtExceptionIosTrace = string.Empty;
		}

		private static void CheckAndroidUncaughtException()
		{
			PlayerPreferences preferences = MainApplication.Instance.Preferences;
			if (preferences.UncaughtExceptionAndroidFlag)
			{
				try
				{
					string reason = preferences.UncaughtExceptionAndroidReason;
					string trace = preferences.UncaughtExceptionAndroidTrace;
					uLogger.Log("Found an Android-crash " + reason + "\nTrace: " + trace, uLogLevel.Warning);
					MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Error", "Android-crash", reason + " Trace: " + trace);
					ErrorReporter.SendCrashReport(GameErrorType.Sys_UnhandledCrash.ToString(), null, reason, null, trace);
				}
				catch (Exception e)
				{
					if (MainApplication.DebugProvider.IsDebugBuild)
					{
						Debug.Log("Crash report fail : " + e);
					}
				}
			}

			preferences.UncaughtExceptionAndroidFlag = false;
			preferences.UncaughtExceptionAndroidReason = string.Empty;
			preferences.UncaughtExceptionAndroidTrace = string.Empty;
		}

		private static void CheckUnexpectedQuit()
		{
			PlayerPreferences preferences = MainApplication.Instance.Preferences;
			// Differing start and finish counts are only written to the log; nothing is sent.
			if (preferences.ApplicationStartCount != preferences.ApplicationFinishCount)
			{
				try
				{
					uLogger.Log("Found an unexpected quit", uLogLevel.Info);
				}
				catch (Exception e)
				{
					if (MainApplication.DebugProvider.IsDebugBuild)
					{
						Debug.Log("Crash report fail : " + e);
					}
				}
			}
		}

		/// <summary>
		/// One queued Unity log message waiting for Update.
		/// </summary>
		private class ErrorLog
		{
			public string Condition;
			public string StackTrace;
			public LogType Type;
		}
	}
}
