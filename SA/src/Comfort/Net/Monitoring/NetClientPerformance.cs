/*
 * Provides hook points for the stages of a client connection: opened, responded, accepted, closed,
 * failed, connect timeout and reconnect timeout, plus a debug counter. Create returns a new
 * instance on every call.
 */
using Comfort.Common;
using System.Diagnostics;

namespace Comfort.Net.Monitoring
{
    public sealed class NetClientPerformance
    {
        public static NetClientPerformance Create(IPerformanceCountersRegistry registry)
        {
            return new NetClientPerformance();
        }

        /// <summary>
        /// Because of the Conditional attribute, the compiler drops calls to this hook and the ones
        /// below unless the calling code is built with the NetPerformance symbol defined.
        /// </summary>
        [Conditional("NetPerformance")]
        public void ClientConnectOpened()
        {
        }

        [Conditional("NetPerformance")]
        public void ClientConnectResponsed()
        {
        }

        [Conditional("NetPerformance")]
        public void ClientConnectAccepted()
        {
        }

        [Conditional("NetPerformance")]
        public void ClientConnectClosed()
        {
        }

        [Conditional("NetPerformance")]
        public void ClientConnectFailed()
        {
        }

        [Conditional("NetPerformance")]
        public void ClientConnectTimeout()
        {
        }
        
        [Conditional("NetPerformance")]
        public void ClientReconnectTimeout()
        {
        }

        [Conditional("NetPerformance")]
        public void ClientConnectDebugCounter()
        {
        }
    }
}
