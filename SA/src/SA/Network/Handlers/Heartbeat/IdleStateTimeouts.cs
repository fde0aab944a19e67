using System;

namespace SA.Network.Handlers.Heartbeat
{
    /// <summary>
    /// A side that has written nothing for WriteTimeout sends a ping; a side that has read nothing
    /// for ReadTimeout, pings included, takes the connection as dead and closes it.
    /// </summary>
    public sealed class IdleStateTimeouts
    {
        public static readonly IdleStateTimeouts Default = new IdleStateTimeouts(TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(10));

        public IdleStateTimeouts(TimeSpan readTimeout, TimeSpan writeTimeout)
        {
            ReadTimeout = readTimeout;
            WriteTimeout = writeTimeout;
        }

        public TimeSpan ReadTimeout { get; }
        public TimeSpan WriteTimeout { get; }
    }
}
