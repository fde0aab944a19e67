/*
 * Routes shared diagnostics messages to the client log under the "Diagnostics" channel: ERROR
 * level when error is set, DEBUG otherwise.
 */
namespace Client.SharedProviders
{
	using static SA.Common.SharedProviders.SharedDiagnostics;

	public class ClientDiagnosticsOutput : IDiagnosticsOutput
	{
		public void LogDiagnostics(string message, bool error)
		{
			uLogger.Log(message, error ? uLogLevel.ERROR : uLogLevel.DEBUG, "Diagnostics");
		}
	}
}
