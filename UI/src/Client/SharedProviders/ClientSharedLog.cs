/*
 * Adapts the shared logging interface to the client. Level checks ask uLogger whether that level
 * can be sent for the default log system, and every message goes to uLogger under "ClientServer".
 * Info, warning and error messages are first sent to the remote LogManager, tagged "Shared",
 * "SharedWarning" or "Error". Exceptions go to LogManager and to Unity's console instead of
 * uLogger.
 */
namespace Client.SharedProviders
{
	using System;
	using SA.Common.Logs;
	using Debug = UnityEngine.Debug;

	public class ClientSharedLog: ISharedLogOutput
	{
		public bool IsDebugEnabled()
		{
			return uLogger.CanSendLog(uLogLevel.DEBUG, default(uLogSystem));
		}

		public bool IsInfoEnabled()
		{
			return uLogger.CanSendLog(uLogLevel.INFO, default(uLogSystem));
		}

		public bool IsWarningEnabled()
		{
			return uLogger.CanSendLog(uLogLevel.WARNING, default(uLogSystem));
		}

		public bool IsErrorEnabled()
		{
			return uLogger.CanSendLog(uLogLevel.ERROR, default(uLogSystem));
		}

		/// <summary>
		/// Debug messages reach only the local uLogger and are never sent to LogManager.
		/// </summary>
		public void Log(string message)
		{
			uLogger.Log(message, uLogLevel.DEBUG, "ClientServer");
		}

		public void Log(string message, string source)
		{
			uLogger.Log(message, uLogLevel.DEBUG, "ClientServer");
		}

		public void LogInfo(string message)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Shared", string.Empty, message);
			uLogger.Log(message, uLogLevel.INFO, "ClientServer");
		}

		public void LogInfo(string message, string source)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Shared", source, message);
			uLogger.Log(message, uLogLevel.INFO, "ClientServer");
		}

		public void LogWarning(string message)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("SharedWarning", string.Empty, message);
			uLogger.Log(message, uLogLevel.WARNING, "ClientServer");
		}

		public void LogWarning(string message, string source)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("SharedWarning", source, message);
			uLogger.Log(message, uLogLevel.WARNING, "ClientServer");
		}

		public void LogError(string message)
		{
			// For errors, "Shared" moves into the source argument. In the overload below it is
			// joined with the caller's source, so source "Fleet" becomes "Shared Fleet".
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Error", "Shared", message);
			uLogger.Log(message, uLogLevel.ERROR, "ClientServer");
		}

		public void LogError(string message, string source)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Error", "Shared " + source, message);
			uLogger.Log(message, uLogLevel.ERROR, "ClientServer");
		}

		public void LogException(Exception exception)
		{
			// Exceptions skip uLogger. LogManager receives "Shared " plus the exception message as
			// its second argument and exception.Source as its third, then Debug.LogException
			// writes the exception to Unity's console.
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Error", "Shared " + exception.Message, exception.Source);
			Debug.LogException(exception);
		}
	}
}
