/*
 * Base for tasks whose work runs on a thread-pool thread while the task manager keeps polling
 * Execute on the main thread. Enter marks the result Running and queues DoTaskJob. If the job
 * throws, the exception is logged, TaskFailed is called as a hook, and the result becomes Failed.
 * Subclasses report success by assigning Result from DoTaskJob. Otherwise Execute keeps returning
 * Running.
 */
using System;
using System.Threading;

namespace Core.SceneLoader.TaskManager
{
    public abstract class BaseBackgroundTaskWithResult : BaseTask
    {
        protected TaskExecuteResult Result;

        protected BaseBackgroundTaskWithResult()
        {

        }
        
        /// <summary>
        /// Weight is the only thing this constructor changes from the base default of 1.
        /// </summary>
        protected BaseBackgroundTaskWithResult(float weight)
        {
            Weight = weight;
        }

        public override void Enter()
        {
            base.Enter();

            // Reset to Running before the job is queued, so Execute never sees a stale result from
            // an earlier run.
            Result = new TaskExecuteResult(TaskExecuteResultType.Running);

            ThreadPool.QueueUserWorkItem(obj =>
                                            {
                                                try
                                                {
                                                    DoTaskJob();
                                                }
                                                catch (Exception e)
                                                {
                                                    uLogger.Log("Background task failed with exception " + e, uLogLevel.Exception);
                                                    TaskFailed();
                                                    Result = TaskExecuteResultType.Failed;
                                                }
                                            });
        }

        protected virtual void TaskFailed()
        {
            
        }

        protected virtual void DoTaskJob()
        {
            
        }

        public override TaskExecuteResult Execute()
        {
            return Result;
        }
    }
}
