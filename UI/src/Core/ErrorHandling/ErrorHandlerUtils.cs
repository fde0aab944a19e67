/*
 * Builds one string from an exception's message and stack trace, each preceded by a newline,
 * followed recursively by the same text for each inner exception.
 */
using System;

namespace Core.ErrorHandling
{
	public static class ErrorHandlerUtils
	{
		public static string GetExceptionFullMessage(Exception exception)
		{
			string stackTrace = string.Empty;
			if (!string.IsNullOrEmpty(exception.StackTrace))
			{
				stackTrace = "\n" + exception.StackTrace;
			}

			string message = "\n" + exception.Message + "\n" + stackTrace;
			if (exception.InnerException != null)
			{
				message += GetExceptionFullMessage(exception.InnerException);
			}
			return message;
		}
	}
}
