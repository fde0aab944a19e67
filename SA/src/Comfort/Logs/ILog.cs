/*
 * Minimal log contract: error, info, and one-argument formatted info.
 */
namespace Comfort.Logs
{
    public interface ILog
    {
        void Error(object message);
        void Info(object message);
        void InfoFormat(string format, object message0);
    }
}
