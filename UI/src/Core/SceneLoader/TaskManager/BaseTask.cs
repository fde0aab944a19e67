/*
 * Base of every loading task, with the lifecycle Enter, then Execute polled each frame, then Exit.
 * Enter starts the stopwatch and loads the countdown from ExecutionTimeout. IsTimeout subtracts
 * the frame time on each call, and OnTimeout either delegates to a handler installed with
 * SetTimeoutHandler or calls HandleTimeout, then returns OnTimeoutResult. Progress only grows
 * within 0–100 and notifies ProgressChanged. Exit forces it to 100 and drops all listeners.
 */
using System;
using Core.ErrorHandling;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace Core.SceneLoader.TaskManager
{
    public abstract class BaseTask
    {
        private float _progress;

        /// <summary>
        /// For measurement and logging purposes.
        /// </summary>
        protected System.Diagnostics.Stopwatch Timer;

        private ITaskTimeoutHandler _timeoutHandler;

        public Action ProgressChanged;

        public bool BaseEnterCalled { get; private set; }
        public bool BaseExitCalled { get; private set; }

        public abstract TaskExecuteResult Execute();

        public float Weight = 1f;

        /// <summary>
        /// The timer of timeout. From the start of the task each call of Execute() decrease it.
        /// When it reaches zero, task ends with failure / redoings attempt.
        /// </summary>
        private float _timeout;

        /// <summary>
        /// Must be set before Execute by tasks that query their siblings, such as BlockerTask.
        /// </summary>
        protected ITaskParent Parent { get; private set; }
        public void SetParent(ITaskParent parent)
        {
            Parent = parent;
        }

        private bool _async;
        
        protected BaseTask()
        {
            Timer = new System.Diagnostics.Stopwatch();
        }

        public virtual string GetReadableName()
        {
            return this.GetType().Name;
        }

        public float Progress
        {
            get { return _progress; }
            set
            {
                // Values are clamped and only increases are kept. For example, from 40 a set of 30
                // is ignored, while 120 becomes 100 and raises ProgressChanged.
                var newProgress = Mathf.Clamp(value, 0f, 100f);

                if (newProgress > _progress)
                {
                    _progress = newProgress;
                    ProgressChanged.SafeInvoke();
                }
            }
        }

        public virtual void Enter()
        {
            ResetTimeout();

            BaseEnterCalled = true;
            uLogger.Log("TASK *" + GetReadableName() + "* started at " + DateTime.Now.TimeOfDay + ".", uLogLevel.Message, "TaskManager");

            Timer.Reset();
            Timer.Start();
        }

        public void SetTimeoutHandler(ITaskTimeoutHandler timeoutHandler)
        {
            _timeoutHandler = timeoutHandler;
        }

        /// <summary>
        /// With a handler installed, HandleTimeout is skipped entirely, and the returned result
        /// still comes from OnTimeoutResult.
        /// </summary>
        public TaskExecuteResultType OnTimeout()
        {
            if (_timeoutHandler != null)
            {
                _timeoutHandler.OnChildTaskTimeout(this);
            }
            else
            {
                HandleTimeout();
            }

            return OnTimeoutResult;
        }

        protected virtual void HandleTimeout()
        {
            ErrorHandler.Process(new ReloadableException(GameErrorType.TaskTimeout, "Timeout", "Task " + GetType() + " timed out"));
        }

        protected virtual float ExecutionTimeout { get { return MainApplication.Instance.ApplicationSettings.CommonTaskTimeout; } }

        /// <summary>
        /// Redefine, if desired transaction in connectno lost mecanics
        /// </summary>
        protected virtual TaskExecuteResultType OnTimeoutResult { get { return TaskExecuteResultType.Timeout; } }

        /// <summary>
        /// Returns true only on the call where the countdown crosses zero. For example, 0.5 with
        /// two 0.3-second frames gives false, then true. After that it returns false, because the
        /// countdown is no longer positive, until ResetTimeout.
        /// </summary>
        public bool IsTimeout()
        {
            if (_timeout > 0f)
            {
                _timeout -= UnityEngine.Time.deltaTime;
                if (_timeout <= 0f)
                {
                    return true;
                }
            }
            return false;
        }

        protected void ResetTimeout()
        {
            _timeout = ExecutionTimeout;
        }

        /// <summary>
        /// Only changes the finish log line, which then says ASYNC.
        /// </summary>
        public void ExitAsAsync()
        {
            _async = true;
            Exit();
        }

        public virtual void Exit()
        {
            BaseExitCalled = true;
            Progress = 100f;

            Timer.Stop();
            uLogger.Log("TASK *" + GetReadableName() + "* finished at " + DateTime.Now.TimeOfDay +
                (_async ? " as ASYNC" : string.Empty) + ". Execute time: " + Timer.Elapsed.TotalSeconds
                + " seconds.", uLogLevel.Message, "TaskManager");

            // Cleared after the final 100 has been raised, so late Progress sets reach no
            // listeners.
            ProgressChanged = null;
        }
    }
}
