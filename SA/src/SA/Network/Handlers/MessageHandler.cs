/*
 * Connects DotNetty channel events to the communication manager and the processor. Activation
 * registers a Communication for the context and deactivation removes it. Reads of an
 * INetworkMessage are scheduled for processing together with that Communication.
 */
using DotNetty.Transport.Channels;
using SA.Network.Abstract;
using SA.Network.Messages;

namespace SA.Network.Handlers
{
    /// <summary>
    /// Opens a Communication when a channel becomes active, closes it when the channel goes, and
    /// hands every decoded message with its Communication to the processor.
    /// </summary>
    public sealed class MessageHandler : ChannelHandlerAdapter
    {
        private readonly CommunicationManager _communicationManager;
        private readonly IProcessor _processor;

        public MessageHandler(CommunicationManager communicationManager, IProcessor processor)
        {
            _communicationManager = communicationManager;
            _processor = processor;
        }

        public override void ChannelActive(IChannelHandlerContext context)
        {
            // The Communication is registered before the event moves on, so messages read later on
            // this channel can find it.
            _communicationManager.Add(context);
            base.ChannelActive(context);
        }

        public override void ChannelInactive(IChannelHandlerContext context)
        {
            _communicationManager.Remove(context);
            base.ChannelInactive(context);
        }

        public override void ChannelRead(IChannelHandlerContext context, object message)
        {
            if (message is INetworkMessage networkMessage)
            {
                // A message that arrives when no Communication exists for the context is dropped
                // and not passed further down the pipeline.
                var communication = _communicationManager.GetCommunication(context);
                if (communication != null)
                    _processor.ScheduleProcessing(networkMessage, communication);
                return;
            }
            // Anything that is not an INetworkMessage goes on to the next handler.
            base.ChannelRead(context, message);
        }
    }
}
