/*
 * Base class for scene loaders. Each loader names its scene and keeps the switch type it was built
 * with. It supplies the task lists to run when the scene is set up and torn down, and both lists
 * are empty by default.
 */
using System.Collections.Generic;
using Core.SceneLoader.TaskManager;

namespace Core.SceneLoader
{
    public abstract class BaseSceneLoader
    {
        protected BaseSceneLoader(PreloaderManager.SwitchSceneType switchType)
        {
            SwitchType = switchType;
        }

        protected PreloaderManager.SwitchSceneType SwitchType { get; private set; }

        public virtual List<BaseTask> GetTasksForInit(BaseSceneParameters parameters)
        {
            return new List<BaseTask>();
        }

        public virtual List<BaseTask> GetTasksForUninit(BaseSceneParameters parameters)
        {
            List<BaseTask> tasks = new List<BaseTask>();
            return tasks;
        }

        public abstract string SceneName { get; }
    }
}
