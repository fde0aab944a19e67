/*
 * Tracks live communications keyed by their DotNetty channel handler context. Add builds a
 * communication through the supplied factory, registers it, marks it active and passes it to the
 * onCommunication callback. Remove unregisters a communication and marks it inactive, and
 * GetCommunication looks one up. The concurrent dictionary lets these calls arrive from different
 * event-loop threads.
 */
using System;
using System.Collections.Concurrent;
using DotNetty.Transport.Channels;

namespace SA.Network
{
    public sealed class CommunicationManager
    {
        private readonly ConcurrentDictionary<IChannelHandlerContext, Communication> _communications;
        private readonly Func<IChannelHandlerContext, Communication> _communicationFactory;
        private readonly Action<Communication> _onCommunication;

        public CommunicationManager(Func<IChannelHandlerContext, Communication> communicationFactory, Action<Communication> onCommunication)
        {
            if (communicationFactory == null)
            {
                throw new ArgumentNullException(nameof(communicationFactory));
            }

            if (onCommunication == null)
            {
                throw new ArgumentNullException(nameof(onCommunication));
            }

            _communicationFactory = communicationFactory;
            _onCommunication = onCommunication;
            _communications = new ConcurrentDictionary<IChannelHandlerContext, Communication>();
        }

        public void Add(IChannelHandlerContext context)
        {
            var communication = _communicationFactory.Invoke(context);
            
            // If the context is already registered, the newly built communication is dropped
            // without being activated or announced, so duplicate Add calls notify only once.
            var added = _communications.TryAdd(context, communication);
           
            if (!added)
            {
                return;
            }
            
            communication.SetStatus(ConnectionStatus.Active);
            
            _onCommunication.Invoke(communication);
        }
        
        public Communication GetCommunication(IChannelHandlerContext context)
        {
            // Returns null when the context was never added or has already been removed.
            _communications.TryGetValue(context, out var communication);

            return communication;
        }

        public void Remove(IChannelHandlerContext context)
        {
            // Only the call that actually removes the entry sets the Inactive status, so a
            // repeated Remove does nothing.
            var removed = _communications.TryRemove(context, out var communication);
            
            if (!removed)
            {
                return;
            }
            
            communication.SetStatus(ConnectionStatus.Inactive);
        }
    }
}
