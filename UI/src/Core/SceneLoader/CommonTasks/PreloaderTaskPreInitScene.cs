/*
 * Calls PreInit on the current scene with the given parameters in one step. Any failure becomes a
 * reloadable init error and a Failed result.
 */
using System;
using Core.ErrorHandling;

namespace Core.SceneLoader.CommonTasks
{
    public class PreloaderTaskPreInitScene : TaskManager.BaseTask
    {
        private BaseSceneParameters parameters;

        public PreloaderTaskPreInitScene(BaseSceneParameters parameters)
        {
            this.parameters = parameters;
        }

        public override TaskManager.TaskExecuteResult Execute()
        {
            try
            {
                if (!MainApplication.Instance.Scene.IsInited)
                {
                    MainApplication.Instance.Scene.PreInit(parameters);
                }
                else
                {
                    // An already inited scene counts as an error and goes through the same catch
                    // below.
                    throw new Exception("Invalid Init state in scene " + UnityEngine.Application.loadedLevelName);
                }

                return TaskManager.TaskExecuteResultType.Succeded;
            }
            catch (Exception exception)
            {
                // The error id joins the file name taken from the stack trace with the exception
                // type. For example, SceneA and NullReferenceException give
                // SceneA_NullReferenceException.
                var pseudoErrorType = ErrorHandling.ErrorHandler.GetFileNameFromTrace(exception.StackTrace) + "_" +
                                      exception.GetType().Name;

                ErrorHandling.ErrorHandler.Process(new ReloadableException(GameErrorType.ErrInit,
                    GameErrorType.ErrInit + "_" + pseudoErrorType, "PreInitScene." + pseudoErrorType,
                    "Error pre-initing scene. " + exception, exception.StackTrace));
                return TaskManager.TaskExecuteResultType.Failed;
            }
        }
    }
}
