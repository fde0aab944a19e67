/*
 * A task whose Enter sets Result to success and whose Execute just returns base.Execute. Its
 * outcome is therefore fixed before the first step runs.
 */
using Core.ErrorHandling;
using UnityEngine;

namespace Core.SceneLoader.CommonTasks
{
    public class PreloaderTaskUnloadUnusedAssets : TaskManager.BaseTaskWithResult
    {
        private AsyncOperation _unloadUnusedAssets;

        public PreloaderTaskUnloadUnusedAssets(float weight)
            : base(weight)
        {
        }

        public override void Enter()
        {
            base.Enter();
            Result = TaskManager.TaskExecuteResultType.Succeded;
        }

        public override TaskManager.TaskExecuteResult Execute()
        {
            return base.Execute();
        }
    }
}
