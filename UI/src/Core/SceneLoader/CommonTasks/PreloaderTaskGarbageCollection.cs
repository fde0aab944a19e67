/*
 * A one-step task that forces a full garbage collection of all generations and then reports
 * success.
 */
using System;

namespace Core.SceneLoader.CommonTasks
{
    public class PreloaderTaskGarbageCollection : TaskManager.BaseTask
    {
        public PreloaderTaskGarbageCollection(string sceneName)
        {
        }

        public override TaskManager.TaskExecuteResult Execute()
        {
            GC.Collect();
            return TaskManager.TaskExecuteResultType.Succeded;
        }
    }
}
