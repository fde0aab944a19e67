using System.Collections.Concurrent;
using SA.Network.Abstract;
using SA.Network.Messages;
using SA.Network.Receivers.Abstract;

namespace SA.Network.Receivers
{
    /// <summary>
    /// One receiver per Communication, made by the factory on the first message of that
    /// Communication and dropped when it goes inactive.
    /// </summary>
    public sealed class ContextedReceiverProvider : IContextedReceiverProvider
    {
        private readonly IReceiverFactory _factory;
        private readonly ConcurrentDictionary<Communication, INetworkReceiver> _receivers = new ConcurrentDictionary<Communication, INetworkReceiver>();

        public ContextedReceiverProvider(IReceiverFactory factory)
        {
            _factory = factory;
        }

        public INetworkReceiver GetReceiver(Communication communication, INetworkMessage message)
        {
            return _receivers.GetOrAdd(communication, c =>
            {
                c.InactiveEvent += closed => _receivers.TryRemove(closed, out _);
                return _factory.GetReceiver(c);
            });
        }
    }
}
