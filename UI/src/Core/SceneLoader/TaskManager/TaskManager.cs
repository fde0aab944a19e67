/*
 * Copies the caller's task list, then lets Run attach itself as parent (and the timeout handler,
 * when given) to every task before driving them. Each Update first advances the tasks in the async
 * list, then moves a cursor through the ordered list, calling Enter once per task and Execute
 * until a final result. Every ended task goes through Finish, which records it, exits it and
 * raises TaskFinished. CurrentProgress weighs finished and partial tasks by their Weight. Update
 * does nothing until Run has set the status to Running, and Interrupt or Uninit stop it for good.
 */
using System;
using System.Collections.Generic;

namespace Core.SceneLoader.TaskManager
{
    /// <summary>
    /// Runs a list of tasks in order, driven by Update once a frame. The current task is entered
    /// and executed; when it ends the next one starts in the same frame, so a frame ends only on a
    /// task that is still Running. A task that returns Async keeps running beside the next ones
    /// (at most maxAsyncTasks at once) and ends as ASYNC; BlockerTask waits for such tasks through
    /// IsSpecificTaskFinished. Failed and timed-out tasks are reported through TaskFinished and the
    /// run goes on unless a listener interrupts it.
    /// </summary>
    public class TaskManager : ITaskParent
    {
        public class TaskFinishedEventArgs : EventArgs
        {
            public TaskFinishedEventArgs(BaseTask task, TaskExecuteResult result, string message)
            {
                Task = task;
                Result = result;
                Message = message;
            }

            public BaseTask Task { get; private set; }

            public TaskExecuteResult Result { get; private set; }

            public string Message { get; private set; }
        }

        private readonly List<BaseTask> _tasks;
        private readonly List<BaseTask> _asyncTasks = new List<BaseTask>();
        /// <summary>
        /// Tasks that reached a final result, whether in order or asynchronously; progress and
        /// IsSpecificTaskFinished read it.
        /// </summary>
        private readonly HashSet<BaseTask> _finished = new HashSet<BaseTask>();
        private readonly Dictionary<string, object> _arguments = new Dictionary<string, object>();
        private readonly int _maxAsyncTasks;
        private readonly ITaskTimeoutHandler _timeoutHandler;
        private readonly float _totalWeight;
        private int _currentIndex;
        /// <summary>
        /// Whether Enter has already been called on the task at the cursor, so a task that stays
        /// Running across frames is entered only once.
        /// </summary>
        private bool _currentEntered;
        /// <summary>
        /// Starts at -1 so the first report always fires, as progress is never below 0.
        /// </summary>
        private float _lastReportedProgress = -1f;

        public event Action AllTasksFinished;
        public event Action<TaskFinishedEventArgs> TaskFinished;
        public event Action<float> ProgressChanged;

        public TaskManager(List<BaseTask> tasks, int maxAsyncTasks)
            : this(tasks, maxAsyncTasks, null, null)
        {
        }

        public TaskManager(List<BaseTask> tasks, int maxAsyncTasks, ITaskParent parent, ITaskTimeoutHandler timeoutHandler)
        {
            _tasks = new List<BaseTask>(tasks ?? new List<BaseTask>());
            // With a limit of 0 the slot check in Update would hold back every task, so at least
            // one is allowed.
            _maxAsyncTasks = Math.Max(1, maxAsyncTasks);
            Parent = parent;
            _timeoutHandler = timeoutHandler;
            Status = TaskPerformingStatus.Idle;

            foreach (var task in _tasks)
            {
                // Negative weights count as zero here and in CurrentProgress.
                _totalWeight += Math.Max(0f, task.Weight);
            }
        }

        public TaskPerformingStatus Status { get; private set; }

        /// <summary>
        /// The progress (0–100) the run started from; the tasks fill the rest up to 100.
        /// </summary>
        public float StartProgress { get; private set; }

        public float CurrentProgress
        {
            get
            {
                if (Status == TaskPerformingStatus.Finished)
                {
                    return 100f;
                }

                var done = 0f;
                foreach (var task in _tasks)
                {
                    var weight = Math.Max(0f, task.Weight);
                    // Example: weights 2 and 3, the first finished and the second at Progress 50
                    // give done = 2 + 1.5 = 3.5. A total of 5 makes the share 0.7, and with
                    // StartProgress 20 the result is 20 + 80 * 0.7 = 76.
                    done += _finished.Contains(task) ? weight : weight * task.Progress / 100f;
                }

                // When all weights are zero, the share is the count of finished tasks. An empty
                // list counts as complete.
                var share = _totalWeight > 0f ? done / _totalWeight : (_tasks.Count == 0 ? 1f : (float)_finished.Count / _tasks.Count);
                return StartProgress + (100f - StartProgress) * share;
            }
        }

        public ITaskParent Parent { get; private set; }

        public void Run(float startProgress)
        {
            StartProgress = Math.Max(0f, Math.Min(100f, startProgress));
            _currentIndex = 0;
            _currentEntered = false;
            Status = TaskPerformingStatus.Running;

            foreach (var task in _tasks)
            {
                // Setting the parent routes each task's PushArgument, PopArgument and
                // IsSpecificTaskFinished calls to this manager.
                task.SetParent(this);
                if (_timeoutHandler != null)
                {
                    task.SetTimeoutHandler(_timeoutHandler);
                }
            }

            // Runs the first frame at once, so tasks that end immediately can finish the whole
            // run, and raise AllTasksFinished, before Run returns.
            Update();
        }

        public void Update()
        {
            if (Status != TaskPerformingStatus.Running)
            {
                return;
            }

            // Async tasks are advanced first, so a slot they free can be used by the cursor in the
            // same frame.
            UpdateAsyncTasks();

            while (Status == TaskPerformingStatus.Running && _currentIndex < _tasks.Count)
            {
                // The slot limit only holds back entering a new task. A task that is already
                // entered keeps executing.
                if (!_currentEntered && _asyncTasks.Count >= _maxAsyncTasks)
                {
                    // Too many tasks already run asynchronously: the next one waits for a slot.
                    break;
                }

                var task = _tasks[_currentIndex];
                if (!_currentEntered)
                {
                    _currentEntered = true;
                    task.Enter();
                    // Enter may lead to Interrupt or Uninit; the task is then not executed.
                    if (Status != TaskPerformingStatus.Running)
                    {
                        return;
                    }
                }

                var result = task.Execute();
                // An Async task is not exited here. It moves to the async list, and the cursor
                // goes on in the same frame.
                if (result.Type == TaskExecuteResultType.Async)
                {
                    _asyncTasks.Add(task);
                    MoveNext();
                    continue;
                }

                // Timeout is checked only while the task is still Running. If OnTimeout's result
                // is not final either, the task is executed again next frame.
                if (result.Type == TaskExecuteResultType.Running && task.IsTimeout())
                {
                    result = task.OnTimeout();
                }

                // Execute or OnTimeout may have interrupted the run. A non-final result ends this
                // frame's work.
                if (Status != TaskPerformingStatus.Running || !result.IsFinal)
                {
                    break;
                }

                Finish(task, result, false);
                MoveNext();
            }

            CheckAllFinished();
            ReportProgress();
        }

        private void UpdateAsyncTasks()
        {
            // Status is checked on every pass because a TaskFinished listener may interrupt the
            // run midway.
            for (var i = 0; i < _asyncTasks.Count && Status == TaskPerformingStatus.Running; i++)
            {
                var task = _asyncTasks[i];
                var result = task.Execute();
                if (!result.IsFinal && task.IsTimeout())
                {
                    result = task.OnTimeout();
                }

                if (result.IsFinal)
                {
                    // Stepping i back keeps the loop on the element that moved into the removed
                    // slot.
                    _asyncTasks.RemoveAt(i--);
                    Finish(task, result, true);
                }
            }
        }

        private void MoveNext()
        {
            _currentIndex++;
            _currentEntered = false;
        }

        private void Finish(BaseTask task, TaskExecuteResult result, bool async)
        {
            _finished.Add(task);
            if (async)
            {
                task.ExitAsAsync();
            }
            else
            {
                task.Exit();
            }

            var handler = TaskFinished;
            if (handler != null)
            {
                handler(new TaskFinishedEventArgs(task, result, result.Type + " at task " + task.GetReadableName()));
            }
        }

        private void CheckAllFinished()
        {
            // The run counts as finished only once the cursor is past the end and no async task
            // remains. An interrupted run never raises AllTasksFinished.
            if (Status != TaskPerformingStatus.Running || _currentIndex < _tasks.Count || _asyncTasks.Count > 0)
            {
                return;
            }

            Status = TaskPerformingStatus.Finished;
            // Status is already Finished here, so the reported progress is 100.
            ReportProgress();
            var handler = AllTasksFinished;
            if (handler != null)
            {
                handler();
            }
        }

        private void ReportProgress()
        {
            var handler = ProgressChanged;
            if (handler == null)
            {
                return;
            }

            var progress = CurrentProgress;
            // Changes of 0.01 or less are not reported.
            if (Math.Abs(progress - _lastReportedProgress) > 0.01f)
            {
                _lastReportedProgress = progress;
                handler(progress);
            }
        }

        /// <summary>
        /// Stops the run where it is: no further task is entered or executed.
        /// </summary>
        public void Interrupt()
        {
            if (Status == TaskPerformingStatus.Running)
            {
                Status = TaskPerformingStatus.Interrupted;
            }
        }

        public void Uninit()
        {
            Interrupt();
            // Dropping the listeners keeps a discarded manager from calling back into its owner.
            AllTasksFinished = null;
            TaskFinished = null;
            ProgressChanged = null;
            _asyncTasks.Clear();
            _arguments.Clear();
        }

        #region ITaskParent

        /// <summary>
        /// Arguments go up to the outermost manager, so a task of a composite can hand data to a
        /// task that runs after the composite.
        /// </summary>
        public void PushArgument(string id, object argument)
        {
            if (Parent != null)
            {
                Parent.PushArgument(id, argument);
            }
            else
            {
                // Only a manager without a parent stores arguments, and a later push with the same
                // id replaces the earlier one.
                _arguments[id] = argument;
            }
        }

        public T PopArgument<T>(string id) where T : class
        {
            object argument;
            if (_arguments.TryGetValue(id, out argument))
            {
                // Removing the argument lets it be taken only once.
                _arguments.Remove(id);
                return argument as T;
            }

            return Parent != null ? Parent.PopArgument<T>(id) : null;
        }

        /// <summary>
        /// True unless a task of that type is still waiting, current or running asynchronously.
        /// </summary>
        public bool IsSpecificTaskFinished(Type type)
        {
            // Tasks before the cursor have either finished or moved to the async list, so the
            // search starts at the cursor.
            for (var i = _currentIndex; i < _tasks.Count; i++)
            {
                if (type.IsInstanceOfType(_tasks[i]) && !_finished.Contains(_tasks[i]))
                {
                    return false;
                }
            }

            foreach (var task in _asyncTasks)
            {
                if (type.IsInstanceOfType(task))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
