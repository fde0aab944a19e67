/*
 * Static entry points that raise the three kinds of game error. Each 4-argument overload sends a
 * custom message to the log client, then passes a ReloadableException, EditorReloadableException
 * or SilentException to ErrorHandler.Process, with the unique id prefixed "RErr_", "Wrn_" or
 * "Slnt_". Shorter overloads fill the missing arguments with the error type's name.
 */
namespace Core.ErrorHandling
{
	public static class GameError
	{
		public static void Reloadable(GameErrorType exceptionType, string shortUniqueDescription, string title, string message)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("ErrorRErr_" + shortUniqueDescription, exceptionType.ToString(), title + " - " + message);
			ErrorHandler.Process(new ReloadableException(exceptionType, "RErr_" + shortUniqueDescription, title, message));
		}

		public static void Reloadable(GameErrorType exceptionType, string title, string message)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("ErrorReloadable", exceptionType.ToString(), title + " - " + message);
			// The 4-argument overload logs again, so this call produces two log-client messages.
			Reloadable(exceptionType, exceptionType.ToString(), title, message);
		}

		public static void Reloadable(GameErrorType exceptionType, string message)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("ErrorReloadable", exceptionType.ToString(), message);
			// Example: Reloadable(X, "msg") logs "ErrorReloadable", then "ErrorRErr_X", then
			// processes a ReloadableException with id "RErr_X" and title "X".
			Reloadable(exceptionType, exceptionType.ToString(), exceptionType.ToString(), message);
		}

		public static void Notifying(GameErrorType exceptionType, string shortUniqueDescription, string title, string message)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("ErrorWrn_" + shortUniqueDescription, exceptionType.ToString(), title + " - " + message);
			ErrorHandler.Process(new EditorReloadableException(exceptionType, "Wrn_" + shortUniqueDescription, title, message));
		}

		public static void Notifying(GameErrorType exceptionType, string title, string message)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("ErrorNotifying", exceptionType.ToString(), title + " - " + message);
			Notifying(exceptionType, exceptionType.ToString(), title, message);
		}

		public static void Silent(GameErrorType exceptionType, string shortUniqueDescription, string title, string message)
		{
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("ErrorSlnt_" + shortUniqueDescription, exceptionType.ToString(), title + " - " + message);
			ErrorHandler.Process(new SilentException(exceptionType, "Slnt_" + shortUniqueDescription, title, message));
		}

		public static void Silent(GameErrorType exceptionType, string title, string message)
		{
			// Unlike Reloadable and Notifying, the shorter Silent overloads log only once, through
			// the 4-argument call.
			Silent(exceptionType, exceptionType.ToString(), title, message);
		}

		public static void Silent(GameErrorType exceptionType, string message)
		{
			Silent(exceptionType, exceptionType.ToString(), exceptionType.ToString(), message);
		}
	}
}
