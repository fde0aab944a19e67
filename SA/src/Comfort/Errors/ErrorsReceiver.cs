namespace Comfort.Errors
{
    /// <summary>
    /// Collects internal network faults that call for a fresh connection. Each report is logged.
    /// </summary>
    public sealed class ErrorsReceiver
    {
        public static readonly ErrorsReceiver Instance = new ErrorsReceiver();

        public void OnForceReconnect(string source, string message)
        {
            uLogger.Log(source + ": " + message, uLogLevel.Warning, "Network");
        }
    }
}
