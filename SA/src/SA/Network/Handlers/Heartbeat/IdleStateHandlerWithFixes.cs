using System;
using DotNetty.Handlers.Timeout;
using DotNetty.Transport.Channels;

namespace SA.Network.Handlers.Heartbeat
{
    /// <summary>
    /// DotNetty's idle detection, except that an idle event for a channel that is already closed
    /// is dropped instead of being passed on.
    /// </summary>
    public sealed class IdleStateHandlerWithFixes : IdleStateHandler
    {
        public IdleStateHandlerWithFixes(TimeSpan readerIdleTime, TimeSpan writerIdleTime, TimeSpan allIdleTime)
            : base(readerIdleTime, writerIdleTime, allIdleTime)
        {
        }

        protected override void ChannelIdle(IChannelHandlerContext context, IdleStateEvent stateEvent)
        {
            if (!context.Channel.Active)
                return;
            base.ChannelIdle(context, stateEvent);
        }
    }
}
