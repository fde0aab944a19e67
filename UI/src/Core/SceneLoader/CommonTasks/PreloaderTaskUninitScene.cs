/*
 * Uninits the current scene in one step if it is inited, and reports failures as reloadable uninit
 * errors. The flag picks the outcome of an Uninit exception. When the flag is set, the error is
 * reported and the task still succeeds. When it is clear, ProcessError rethrows the exception, the
 * outer catch reports the same error, and the task fails. A scene that is not inited is skipped
 * and counts as success.
 */
using System;
using Core.ErrorHandling;

namespace Core.SceneLoader.CommonTasks
{
    public class PreloaderTaskUninitScene : TaskManager.BaseTask
    {
        private bool doNotFailOnErrors;

        public PreloaderTaskUninitScene(bool doNotFailOnErrors)
        {
            this.doNotFailOnErrors = doNotFailOnErrors;
        }

        public override TaskManager.TaskExecuteResult Execute()
        {
            try
            {
                if (MainApplication.Instance.Scene.IsInited)
                {
                    try
                    {
                        MainApplication.Instance.Scene.Uninit();
                    }
                    catch (Exception exception)
                    {
                        ProcessError(exception);
                    }
                }
            }
            catch (Exception exception)
            {
                var pseudoErrorType = ErrorHandling.ErrorHandler.GetFileNameFromTrace(exception.StackTrace) + "_" +
                                      exception.GetType().Name;

                ErrorHandling.ErrorHandler.Process(new ReloadableException(GameErrorType.ErrUninit,
                    GameErrorType.ErrUninit + "_" + pseudoErrorType, "UninitScene." + pseudoErrorType,
                    "Error uniniting scene. " + exception, exception.StackTrace));
                return TaskManager.TaskExecuteResultType.Failed;
            }

            return TaskManager.TaskExecuteResultType.Succeded;
        }

        /// <summary>
        /// The ReloadableException is processed exactly once on either path: here when the flag is
        /// set, or in the outer catch after the rethrow.
        /// </summary>
        private void ProcessError(Exception exception)
        {
            if (doNotFailOnErrors)
            {
                var pseudoErrorType = ErrorHandling.ErrorHandler.GetFileNameFromTrace(exception.StackTrace) + "_" +
                                      exception.GetType().Name;

                ErrorHandling.ErrorHandler.Process(new ReloadableException(GameErrorType.ErrUninit,
                    GameErrorType.ErrUninit + "_" + pseudoErrorType, "UninitScene." + pseudoErrorType,
                    "Error uniniting scene. " + exception, exception.StackTrace));
            }
            else
            {
                throw exception;
            }
        }
    }
}
