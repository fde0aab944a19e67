using System;
using System.Collections.Generic;
using MelveLia.UnityLogClient;

namespace Core.SceneLoader.TaskManager
{
    /// <summary>
    /// Runs a list of connect tasks as one step. The list comes from a factory so that it can be
    /// built anew for each attempt. When an inner task fails or times out, the reset action runs
    /// (it drops the half-made game client) and the whole list is tried again, up to retryAttempts
    /// more times; after the last attempt the composite fails as a connection error. Arguments
    /// that the inner tasks push reach the outer task list.
    /// </summary>
    public class CompositeConnectTask : BaseTask, ITaskParent, ITaskTimeoutHandler
    {
        private readonly Func<List<BaseTask>> _tasksFactory;
        private readonly Action _resetAction;
        private readonly int _errorEventId;
        private int _retryAttempts;
        private TaskManager _taskManager;
        private TaskExecuteResult _result;

        public CompositeConnectTask(Func<List<BaseTask>> tasksFactory, Action resetAction, int errorEventId = -1,
            int retryAttempts = 0)
        {
            _tasksFactory = tasksFactory;
            _resetAction = resetAction;
            _errorEventId = errorEventId;
            _retryAttempts = retryAttempts;
        }

        public override void Enter()
        {
            base.Enter();
            _result = TaskExecuteResultType.Running;
            StartAttempt();
        }

        public override TaskExecuteResult Execute()
        {
            if (_result.Type == TaskExecuteResultType.Running && _taskManager != null)
            {
                _taskManager.Update();
                if (_taskManager != null)
                {
                    Progress = _taskManager.CurrentProgress;
                }
            }

            return _result;
        }

        public override void Exit()
        {
            DropManager();
            base.Exit();
        }

        /// <summary>
        /// The inner tasks keep their own timeouts, so the composite itself has none.
        /// </summary>
        protected override float ExecutionTimeout
        {
            get { return 0f; }
        }

        private void StartAttempt()
        {
            DropManager();
            _taskManager = new TaskManager(_tasksFactory(), 3, this, this);
            _taskManager.TaskFinished += OnInnerTaskFinished;
            _taskManager.AllTasksFinished += OnAllInnerTasksFinished;
            _taskManager.Run(0f);
        }

        private void DropManager()
        {
            if (_taskManager != null)
            {
                _taskManager.Uninit();
                _taskManager = null;
            }
        }

        private void OnAllInnerTasksFinished()
        {
            DropManager();
            _result = TaskExecuteResultType.Succeded;
        }

        private void OnInnerTaskFinished(TaskManager.TaskFinishedEventArgs args)
        {
            if (args.Result.Type == TaskExecuteResultType.Failed)
            {
                OnAttemptFailed(args.Task, args.Message + ". " + args.Result.Message);
            }
        }

        public void OnChildTaskTimeout(BaseTask task)
        {
            OnAttemptFailed(task, "Connect task " + task.GetReadableName() + " timed out");
        }

        private void OnAttemptFailed(BaseTask task, string message)
        {
            DropManager();

            uLogger.Log("Composite connect attempt failed: " + message, uLogLevel.Warning, "TaskManager");
            LogManager.SendCustomLogMessage("Login", "CompositeConnectFailed",
                (task != null ? task.GetReadableName() : "<null>") + " " + _errorEventId + " " + message);

            if (_resetAction != null)
            {
                _resetAction();
            }

            if (_retryAttempts-- > 0)
            {
                StartAttempt();
                return;
            }

            _result = new TaskExecuteResult(TaskExecuteResultType.Failed, message, TaskErrorReportType.ConnectionReport);
        }

        #region ITaskParent

        ITaskParent ITaskParent.Parent
        {
            get { return Parent; }
        }

        public void PushArgument(string id, object argument)
        {
            if (Parent != null)
            {
                Parent.PushArgument(id, argument);
            }
        }

        public T PopArgument<T>(string id) where T : class
        {
            return Parent != null ? Parent.PopArgument<T>(id) : null;
        }

        public bool IsSpecificTaskFinished(Type type)
        {
            return _taskManager == null || _taskManager.IsSpecificTaskFinished(type);
        }

        #endregion
    }
}
