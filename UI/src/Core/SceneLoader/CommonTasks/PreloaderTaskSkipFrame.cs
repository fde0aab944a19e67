/*
 * A task that stays Running for a set number of Execute calls before it succeeds.
 */
namespace Core.SceneLoader.CommonTasks
{
    public class PreloaderTaskSkipFrame : TaskManager.BaseTask
    {
        private int _framesToSkip = 1;

        public PreloaderTaskSkipFrame(int frames = 1)
        {
            _framesToSkip = frames;
        }

        public override TaskManager.TaskExecuteResult Execute()
        {
            // With the default of 1, the first call returns Running and the second returns
            // Succeded. A count of zero or less succeeds at once.
            if (_framesToSkip > 0)
            {
                _framesToSkip--;
                return TaskManager.TaskExecuteResultType.Running;
            }

            return TaskManager.TaskExecuteResultType.Succeded;
        }
    }
}
