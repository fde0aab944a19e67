/*
 * A one-step task that resets the global map game mode with Reset(false), if such a mode is
 * registered.
 */
using Core.Utilities.Other;
using Game.GlobalMode;

namespace Core.SceneLoader.CommonTasks
{
    public class GameTaskResetGlobalMap : TaskManager.BaseTask
    {
        public override TaskManager.TaskExecuteResult Execute()
        {
            // The reset runs inside SafeInvokers.Safe, and the task reports success whether or not
            // the mode was found.
            SafeInvokers.Safe(delegate
                {
                    var globalMode = MainApplication.Instance.GetGameMode<GlobalMapGameMode>();
                    if (globalMode != null)
                    {
                        globalMode.Reset(false);
                    }
                });
            return TaskManager.TaskExecuteResultType.Succeded;
        }
    }
}
