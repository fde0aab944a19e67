using Core;
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
    /// <summary>
    /// Starts loading the music tracks from the resource storage; playback begins by itself when
    /// the first track arrives, so the task does not wait for them.
    /// </summary>
    public class InitMusicTask : BaseTaskWithResult
    {
        public override void Enter()
        {
            base.Enter();
            MainApplication.Instance.AudioSystem.LoadMusic();
            Result = TaskExecuteResultType.Succeded;
        }
    }
}
