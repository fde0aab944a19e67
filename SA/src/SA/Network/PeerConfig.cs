using System;
using DotNetty.Transport.Channels;

namespace SA.Network
{
    /// <summary>
    /// How a peer runs: its message processing and the DotNetty event loop of WorkerCount
    /// threads.
    /// </summary>
    public sealed class PeerConfig
    {
        public PeerConfig(ConcurrencyConfig concurrencyConfig)
        {
            ConcurrencyConfig = concurrencyConfig ?? throw new ArgumentNullException(nameof(concurrencyConfig));
            WorkerGroup = new MultithreadEventLoopGroup(concurrencyConfig.WorkerCount);
        }

        public ConcurrencyConfig ConcurrencyConfig { get; }
        public MultithreadEventLoopGroup WorkerGroup { get; }
    }
}
