/*
 * Declares a leveled log sink like the shared one, but with Warn instead of Warning, an added
 * Fatal level and no exception entry; each level has a plain and a source-tagged overload.
 */
namespace SA.Logging
{
	public interface ILoggerOutput
	{
		bool IsDebugEnabled();
		bool IsInfoEnabled();
		bool IsWarningEnabled();
		bool IsErrorEnabled();

		void Log(string message);
		void Log(string message, string source);
		void LogInfo(string message);
		void LogInfo(string message, string source);
		void LogWarn(string message);
		void LogWarn(string message, string source);
		void LogError(string message);
		void LogError(string message, string source);
		void LogFatal(string message);
		void LogFatal(string message, string source);
	}
}
