/*
 * A one-step task that shows the preloader GUI and reports success.
 */
namespace Core.SceneLoader.CommonTasks
{
    public class PreloaderTaskPrepareGUIForLoading : TaskManager.BaseTask
    {
        public PreloaderTaskPrepareGUIForLoading()
        {
        }

        public override TaskManager.TaskExecuteResult Execute()
        {
            MainApplication.Instance.PreloaderManager.ShowPreloaderGUI(true);
            return TaskManager.TaskExecuteResultType.Succeded;
        }
    }
}
