/*
 * Exposes a shared and a remote command queue and a Block operation.
 */
namespace Client.Base.CommandsProcessor.CommandsQueue
{
	public interface ICommandsQueueSystem
	{
		SharedCommandsQueue SharedQueue { get; }
		RemoteCommandsQueue RemoteQueue { get; }

		void Block();
	}
}
