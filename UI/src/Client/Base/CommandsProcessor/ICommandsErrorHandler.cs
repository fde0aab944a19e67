/*
 * Receives a message string when a command awaiter times out.
 */
namespace Client.Base.CommandsProcessor
{
    public interface ICommandsErrorHandler
    {
        void OnAwaiterTimeout(string message);
    }
}
