/*
 * Host, port and scheme for one server, set only by the constructor. The port is kept as text
 * exactly as given.
 */
namespace Core.Network.ConnectionSettings
{
    public class ConnectionInfo
    {
        public ConnectionInfo(string host, string port, string scheme)
        {
            Host = host;
            Port = port;
            Scheme = scheme;
        }

        public string Host { get; private set; }
        public string Port { get; private set; }
        public string Scheme { get; private set; }
    }
}
