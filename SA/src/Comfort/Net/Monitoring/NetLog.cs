/*
 * Wraps an optional log so network code can write errors and info messages without checking for a
 * missing logger itself.
 */
using Comfort.Logs;

namespace Comfort.Net.Monitoring
{
    public sealed class NetLog
    {
        private readonly ILog _log;

        /// <summary>
        /// Passing null, the default, makes every method a no-op, and the log is fixed for the life
        /// of the instance.
        /// </summary>
        public NetLog(ILog log = null)
        {
            _log = log;
        }

        public void Error(object message)
        {
            if (_log == null)
            {
                return;
            }

            _log.Error(message);
        }

        public void Info(object message)
        {
            if (_log == null)
            {
                return;
            }

            _log.Info(message);
        }

        public void InfoFormat(string format, object message0)
        {
            if (_log == null)
            {
                return;
            }

            _log.InfoFormat(format, message0);
        }
    }
}
