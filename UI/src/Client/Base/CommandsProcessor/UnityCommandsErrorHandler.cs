/*
 * Answers any awaiter timeout by forcing the game client to reconnect; the message is ignored.
 */
namespace Client.Base.CommandsProcessor
{
    public class UnityCommandsErrorHandler : ICommandsErrorHandler
    {
        public void OnAwaiterTimeout(string message)
        {
            GameClient.Instance.ForceReconnect(false);
        }
    }
}
