/*
 * Base for connection tasks that finish when a subclass assigns Result. On timeout, they report a
 * connection failure of type TimeoutWithServer instead of the generic reloadable timeout. The
 * timeout comes from the constructor argument or, by default, from the ConnectTasksTimeoutS
 * setting.
 */
using Core.ErrorHandling;

namespace Core.SceneLoader.TaskManager
{
    public abstract class BaseConnectTaskWithResult : BaseTask
    {
        protected TaskExecuteResult Result;

        /// <summary>
        /// This timeout is td go to get awarned via timeout at the some failure not in connection management
        /// </summary>
        private readonly float _connectTimeout;

        protected BaseConnectTaskWithResult()
            : base()
        {
            // Read from settings once, at construction, so later changes to the setting don't
            // affect this task.
            _connectTimeout = MainApplication.Instance.ApplicationSettings.ConnectTasksTimeoutS;
        }

        protected BaseConnectTaskWithResult(float connectTimeout)
        {
            _connectTimeout = connectTimeout;
        }
        
        protected BaseConnectTaskWithResult(float weight, float connectTimeout)
        {
            Weight = weight;
            _connectTimeout = connectTimeout;
        }

        public override void Enter()
        {
            base.Enter();

            // Reset on every Enter, so a re-entered task starts out Running.
            Result = new TaskExecuteResult(TaskExecuteResultType.Running);
        }

        public override TaskExecuteResult Execute()
        {
            return Result;
        }

        protected override void HandleTimeout()
        {
            ErrorHandler.Process(new ConnectionFailedException(ConnectionErrorType.TimeoutWithServer, "Connect task " + GetType() + " timed out"));
        }

        /// <summary>
        /// Feeds ResetTimeout in Enter. A value of 0 or less means IsTimeout never fires.
        /// </summary>
        protected override float ExecutionTimeout
        {
            get
            {
                return _connectTimeout;
            }
        }
    }
}
