using System.Collections.Generic;

namespace SA.Common
{
    /// <summary>
    /// Runs queued tasks in the order added, at most _maxThreads at a time; a finished task frees
    /// its slot for the next one. Nothing runs before Start. Mode decides whether the first
    /// completion or the first error drops the tasks still waiting.
    /// </summary>
    public class TaskQueue<T> where T : class, ITask<T>
    {
        protected int _maxThreads = 1;

        private readonly List<T> _pending = new List<T>();
        private readonly List<T> _running = new List<T>();
        private bool _started;

        public TaskQueueMode Mode { get; set; }

        public virtual T Add(T task)
        {
            _pending.Add(task);
            RunNext();
            return task;
        }

        /// <summary>
        /// Takes a waiting task out, or stops a running one and frees its slot.
        /// </summary>
        public void Remove(T task)
        {
            if (_pending.Remove(task))
            {
                return;
            }

            if (_running.Remove(task))
            {
                Unhook(task);
                task.Stop();
                RunNext();
            }
        }

        public void Start()
        {
            _started = true;
            RunNext();
        }

        private void RunNext()
        {
            while (_started && _running.Count < _maxThreads && _pending.Count > 0)
            {
                T task = _pending[0];
                _pending.RemoveAt(0);
                _running.Add(task);
                task.Complete += OnComplete;
                task.Error += OnError;
                task.Start();
            }
        }

        private void OnComplete(T task)
        {
            Finish(task, Mode == TaskQueueMode.StopOnComplete);
        }

        private void OnError(T task)
        {
            Finish(task, Mode == TaskQueueMode.StopOnError);
        }

        private void Finish(T task, bool dropWaiting)
        {
            _running.Remove(task);
            Unhook(task);
            if (dropWaiting)
            {
                _pending.Clear();
            }

            RunNext();
        }

        private void Unhook(T task)
        {
            task.Complete -= OnComplete;
            task.Error -= OnError;
        }
    }
}
