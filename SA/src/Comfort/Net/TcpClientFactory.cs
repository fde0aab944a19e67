/*
 * Builds a TCP client peer whose dispatcher is created through a factory, with monitoring switched
 * off.
 */
using ConnectionManager.Persistent.Common;
using Comfort.Dispatching;
using Comfort.Net.Dispatching;
using Comfort.Net.Monitoring;
using System;

namespace Comfort.Net
{
    public static class TcpClientFactory
    {
        /// <summary>
        /// Wires a dispatcher to the peer through its accessor; the monitor records nothing.
        /// </summary>
        public static ITcpClient CreateClient(
            IDispatchingScheduler scheduler,
            ConnectionAcceptor acceptor,
            bool softReconnect,
            TimeoutsConfig config)
        {
            var monitor = NetClientMonitor.None();

            // The dispatcher is built only when this factory is invoked with a peer accessor; it
            // and the peer share one monitor instance.
            Func<IClientPeerAccessor, ClientDispatcher> factory =
                peer => new ClientDispatcher(peer, acceptor, monitor, config);


            return new Tcp.TcpClientPeer(scheduler, factory, monitor, softReconnect);
        }
    }
}
