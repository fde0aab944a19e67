/*
 * CreateLog returns a new Log on each call that holds only the name; Error and Info pass the
 * message to uLogger.Log at the matching level, and InfoFormat formats first, then goes through
 * Info.
 */
namespace Comfort.Logs
{
    /// <summary>
    /// Named logs that write through uLogger with the name as tag.
    /// </summary>
    public static class LogFactory
    {
        public static ILog CreateLog(string name)
        {
            return new Log(name);
        }

        private sealed class Log : ILog
        {
            private readonly string _name;

            internal Log(string name)
            {
                _name = name;
            }

            public void Error(object message)
            {
                uLogger.Log(message, uLogLevel.Error, _name);
            }

            public void Info(object message)
            {
                uLogger.Log(message, uLogLevel.Info, _name);
            }

            public void InfoFormat(string format, object message0)
            {
                // A format that refers past index 0 throws FormatException.
                Info(string.Format(format, message0));
            }
        }
    }
}
