/*
 * Base for tasks whose failure must not stop loading. Enter runs Process, and an exception there
 * is logged silently and turned into success. Each timeout calls Process again and restarts the
 * countdown until the retries run out. The last timeout logs silently and makes OnTimeoutResult
 * report success.
 */
using System.Collections;
using Core.ErrorHandling;

namespace Core.SceneLoader.TaskManager
{
    public abstract class BaseOptionalTask : BaseTaskWithResult
    {
        private readonly float _timeout;
        private int _retryCount;
        private TaskExecuteResultType _result;

        protected abstract void Process();

        /// <summary>
        /// timeoutS is the countdown for each attempt. retryCount is how many extra Process calls
        /// timeouts may trigger.
        /// </summary>
        protected BaseOptionalTask(float timeoutS, int retryCount)
        {
            _timeout = timeoutS;
            _retryCount = retryCount;
        }

        public override void Enter()
        {
            base.Enter();
            try
            {
                Process();
            }
            catch (System.Exception e)
            {
                GameError.Silent(GameErrorType.OptionalTaskFailed, e.ToString());
                Result = TaskExecuteResultType.Succeded;
            }
        }

        protected override void HandleTimeout()
        {
            // The check happens before the decrement, so retryCount 2 allows re-runs at 2, 1 and
            // 0, which is three in all, and gives up when the value reaches -1. An exception
            // thrown by Process here is not caught.
            if (_retryCount-- >= 0)
            {
                Process();
                ResetTimeout();
            }
            else
            {
                GameError.Silent(GameErrorType.TaskTimeout, GetType() + " timeouted");
                _result = TaskExecuteResultType.Succeded;
            }
        }

        protected override TaskExecuteResultType OnTimeoutResult
        {
            get
            {
                return _result;
            }
        }

        protected override float ExecutionTimeout
        {
            get
            {
                return _timeout;
            }
        }

        #region Coroutine task

        /// <summary>
        /// A coroutine-based subclass can call this from Process. The coroutine is started through
        /// the application's coroutine manager, with this task as its owner.
        /// </summary>
        protected virtual void ProcessCoroutine()
        {
            MainApplication.Instance.CoroutineManager.StartCoroutine(this, ProcessEnumerator(), null);
        }

        protected virtual IEnumerator ProcessEnumerator()
        {
            yield return null;
        }

        #endregion
    }
}
