using System;

namespace ConnectionManager.Persistent.Common
{
    /// <summary>
    /// Fixed network tolerances of the client.
    /// </summary>
    public class NetworkConfig
    {
        public static readonly NetworkConfig Default = new NetworkConfig(TimeSpan.FromSeconds(2));

        public NetworkConfig(TimeSpan maxTimeLineDifference)
        {
            MaxTimeLineDifference = maxTimeLineDifference;
        }

        /// <summary>
        /// How far a client timeline may run from the server's and still count as the same.
        /// </summary>
        public TimeSpan MaxTimeLineDifference { get; private set; }
    }
}
