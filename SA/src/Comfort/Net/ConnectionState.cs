/*
 * Connection states numbered 0 to 3; default(ConnectionState) is Opened.
 */
namespace Comfort.Net
{
    public enum ConnectionState
    {
        Opened,
        Losted,
        Closing,
        Closed,
    }
}
