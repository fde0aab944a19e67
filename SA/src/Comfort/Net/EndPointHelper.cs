/*
 * Parse splits at the last colon and strips brackets, so "[::1]:8080" gives host ::1 and port
 * 8080; DNS is queried only when the host is not an IP literal.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Comfort.Net
{
    /// <summary>
    /// Turns "host:port" into an end point. An IP literal is taken as is; a host name is
    /// resolved, IPv4 addresses first.
    /// </summary>
    public static class EndPointHelper
    {
        public static IPEndPoint Parse(string connectionPoint)
        {
            if (string.IsNullOrEmpty(connectionPoint))
                throw new ArgumentException("Empty connection point", nameof(connectionPoint));

            var separator = connectionPoint.LastIndexOf(':');
            // Rejects a missing colon, an empty host or an empty port, as in ":80" or "host:".
            if (separator <= 0 || separator == connectionPoint.Length - 1)
                throw new FormatException("Expected host:port, got " + connectionPoint);

            var host = connectionPoint.Substring(0, separator).Trim('[', ']');
            // NumberStyles.None accepts digits only, so "+80" or " 80" fail; a port above 65535
            // parses but makes the IPEndPoint constructor throw.
            var port = int.Parse(connectionPoint.Substring(separator + 1), NumberStyles.None, CultureInfo.InvariantCulture);

            IPAddress address;
            if (!IPAddress.TryParse(host, out address))
            {
                var addresses = Dns.GetHostAddresses(host);
                // First throws when DNS returns no addresses.
                address = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses.First();
            }
            return new IPEndPoint(address, port);
        }
    }
}
