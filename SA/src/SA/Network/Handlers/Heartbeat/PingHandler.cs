using DotNetty.Handlers.Timeout;
using DotNetty.Transport.Channels;

namespace SA.Network.Handlers.Heartbeat
{
    /// <summary>
    /// Sends a ping when the writer has been idle and closes the channel when the reader has.
    /// Incoming pings end here.
    /// </summary>
    public sealed class PingHandler : ChannelDuplexHandler
    {
        public override void UserEventTriggered(IChannelHandlerContext context, object evt)
        {
            if (evt is IdleStateEvent idleEvent)
            {
                if (idleEvent.State == IdleState.ReaderIdle)
                    context.CloseAsync();
                else if (idleEvent.State == IdleState.WriterIdle)
                    context.WriteAndFlushAsync(PingMessage.Instance);
                return;
            }
            base.UserEventTriggered(context, evt);
        }

        public override void ChannelRead(IChannelHandlerContext context, object message)
        {
            if (message is PingMessage)
                return;
            base.ChannelRead(context, message);
        }
    }
}
