/*
 * Loads a scene by name in Single mode, replacing the scenes already loaded, and waits until that
 * scene is the active one.
 */
using UnityEngine.SceneManagement;

namespace Core.SceneLoader.CommonTasks
{
    public class PreloaderTaskLoadLevel : TaskManager.BaseTaskWithResult
    {
        private readonly string _levelName;

        public PreloaderTaskLoadLevel(float weight, string levelName)
            : base(weight)
        {
            _levelName = levelName;
        }

        public override void Enter()
        {
            base.Enter();
            SceneManager.LoadScene(_levelName, LoadSceneMode.Single);
        }

        public override TaskManager.TaskExecuteResult Execute()
        {
            // Result is set only once the active scene's name matches. Until then, base.Execute
            // decides the return from whatever Result already holds.
            if (SceneManager.GetActiveScene().name == _levelName)
            {
                Result = TaskManager.TaskExecuteResultType.Succeded;
            }

            return base.Execute();
        }
    }
}
