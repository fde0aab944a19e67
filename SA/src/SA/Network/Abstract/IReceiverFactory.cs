/*
 * Declares a factory that gives an INetworkReceiver per Communication; unlike the provider, it
 * does not take the message.
 */
using SA.Network.Receivers.Abstract;
using SA.Network.Abstract;

namespace SA.Network.Abstract
{
	public interface IReceiverFactory
	{
		INetworkReceiver GetReceiver(Communication communication);
	}
}
