/*
 * Declares a processor that takes a message together with its Communication and schedules it,
 * returning nothing.
 */
using SA.Network.Messages;
using SA.Network.Abstract;

namespace SA.Network.Abstract
{
	public interface IProcessor
	{
		void ScheduleProcessing(INetworkMessage networkMessage, Communication communication);
	}
}
