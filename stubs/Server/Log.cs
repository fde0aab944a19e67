// Stand-in for the game's servers: console log of what the stand-in does.
using System;
using System.Net;

namespace StandInServer
{
    public static class Log
    {
        private static readonly object Sync = new object();

        public static void Write(string area, string text)
        {
            lock (Sync)
                Console.WriteLine(DateTime.UtcNow.ToString("HH:mm:ss.fff") + " [server/" + area + "] " + text);
        }

        /// <summary>
        /// The stand-in listens on 127.0.0.1 only; an address elsewhere is not its to serve.
        /// </summary>
        public static bool IsLoopback(Uri uri)
        {
            return IsLoopback(uri.Host);
        }

        public static bool IsLoopback(string host)
        {
            if (host == "localhost")
                return true;
            return IPAddress.TryParse(host, out var ip) && IPAddress.IsLoopback(ip);
        }
    }
}
