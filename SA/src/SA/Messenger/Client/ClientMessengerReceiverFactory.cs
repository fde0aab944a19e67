/*
 * Builds a receiver for incoming messenger traffic. Each call creates a ClientMessengerReceiver
 * that shares the factory's event manager and scheduler. CreateContextedMap turns it into a
 * type-to-receiver map, and DispatchingReceiver routes messages through that map.
 */
using Comfort.Net.Dispatching;
using SA.Network;
using SA.Network.Receivers;
using SA.Network.Receivers.Abstract;
using SA.Shared.Protocol;
using System.Collections.Generic;

using SA.Shared.Logic.Commands.Results;
namespace SA.Messenger.Client
{
    public class ClientMessengerReceiverFactory : ReceiverFactoryBase
    {
        private readonly EventManager _messengerEvents;
        private readonly IDispatchingScheduler _scheduler;

        public ClientMessengerReceiverFactory(EventManager messengerEvents, IDispatchingScheduler scheduler)
        {
            _messengerEvents = messengerEvents;
            _scheduler = scheduler;
        }

        #region Overrides of ReceiverFactoryBase

        public override INetworkReceiver GetReceiver(Communication communication)
        {
            // A new receiver is created on every call, and the communication argument is not used.
            var receiver = new ClientMessengerReceiver(_messengerEvents, _scheduler);
            Dictionary<System.Type, INetworkReceiver> map = CreateContextedMap(receiver);
            return new DispatchingReceiver(map);
        }

        #endregion
    }
}
