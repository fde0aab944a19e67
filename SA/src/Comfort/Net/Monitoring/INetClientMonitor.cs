/*
 * Exposes a client's connection performance, client performance and network log.
 */
namespace Comfort.Net.Monitoring
{
    public interface INetClientMonitor
    {
        ConnectionPerformance ConnectionPerformance { get; }
        NetClientPerformance Performance { get; }
        NetLog NetLog { get; }
    }
}
