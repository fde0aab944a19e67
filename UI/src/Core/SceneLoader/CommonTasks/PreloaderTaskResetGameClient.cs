/*
 * A one-step task that resets the game client singleton when one exists. With no instance, it
 * still reports success.
 */
namespace Core.SceneLoader.CommonTasks
{
    public sealed class PreloaderTaskResetGameClient : TaskManager.BaseTask
    {
        public PreloaderTaskResetGameClient()
        {
        }

        public override TaskManager.TaskExecuteResult Execute()
        {
            if (GameClient.Instance != null)
            {
                GameClient.Instance.Reset();
            }

            return TaskManager.TaskExecuteResultType.Succeded;
        }
    }
}
