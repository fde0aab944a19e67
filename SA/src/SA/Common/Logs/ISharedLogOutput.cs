/*
 * Declares a leveled log sink: four Is…Enabled queries a caller can check before building a
 * message, a plain and a source-tagged overload for each level, and a separate entry for
 * exceptions.
 */
using System;

namespace SA.Common.Logs
{
	public interface ISharedLogOutput
	{
		bool IsDebugEnabled();
		bool IsInfoEnabled();
		bool IsWarningEnabled();
		bool IsErrorEnabled();

		void Log(string message);
		void Log(string message, string source);
		void LogInfo(string message);
		void LogInfo(string message, string source);
		void LogWarning(string message);
		void LogWarning(string message, string source);
		void LogError(string message);
		void LogError(string message, string source);

		void LogException(Exception exception);
	}
}
