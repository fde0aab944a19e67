/*
 * Startup-chain task that deactivates the current game mode when the scene manager exists, and
 * always reports success.
 */
using Core;
using Core.SceneLoader.TaskManager;

namespace Game.Tasks
{
    public class GameTaskDeactivateCurrentMode : BaseTaskWithResult
    {
        public override void Enter()
        {
            base.Enter();

            var sceneManager = MainApplication.Instance.GetScene<GameSceneManager>();
            if (sceneManager != null)
                sceneManager.DeactivateCurrentMode();

            Result = TaskExecuteResultType.Succeded;
        }
    }
}
