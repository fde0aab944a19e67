/*
 * Adds a typed bootstrap and the worker event loop group to the base peer. Both are set once at
 * construction, so subclasses such as the TCP client configure and connect through these shared
 * read-only fields.
 */
using DotNetty.Transport.Bootstrapping;
using DotNetty.Transport.Channels;
using Microsoft.Extensions.Logging;

namespace SA.Network
{
    public abstract class DotNettyPeer<TBootstrap, TChannel> : DotNettyPeer where TBootstrap : AbstractBootstrap<TBootstrap, TChannel> where TChannel : IChannel
    {
        protected readonly MultithreadEventLoopGroup WorkerGroup;
        protected readonly TBootstrap Bootstrap;

        protected DotNettyPeer(TBootstrap bootstrap, ILogger logger, MultithreadEventLoopGroup workerGroup) : base(logger)
        {
            WorkerGroup = workerGroup;
            Bootstrap = bootstrap;
        }
    }
}
