/*
 * A task queue whose concurrency limit grows in steps: each entry of the list sets the limit until
 * that many tasks have completed, and then the next entry applies. For example, [2, 4, 8] runs 2
 * at a time, then 4 after 2 completions, then 8 after 4 more, and stays at 8. The first error
 * resets the limit to the first entry for good. After that, tasks added are no longer watched, so
 * the limit never steps up again.
 */
using System.Collections.Generic;
using SA.Common;

namespace SA.Resources.CDN
{
    internal class AdaptiveTaskQueue : TaskQueue<LoadBundleTask>
    {
        private readonly List<int> _threadsList;
        private readonly int _maxPosition;
        private bool _errorOccured;
        private int _doneCounter;
        private int _currentPosition;

        public AdaptiveTaskQueue(List<int> threadsList)
        {
            _threadsList = threadsList;
            // Reads element 0 without checks; the CDN provider rejects a null or empty list before
            // this point.
            _maxThreads = _threadsList[0];
            _currentPosition = 0;
            _maxPosition = threadsList.Count;
        }

        public override LoadBundleTask Add(LoadBundleTask task)
        {
            if (!_errorOccured)
            {
                task.Error += TaskOnError;
                task.Complete += TaskOnComplete;
            }

            return base.Add(task);
        }

        private void TaskOnComplete(LoadBundleTask loadBundleTask)
        {
            loadBundleTask.Error -= TaskOnError;
            loadBundleTask.Complete -= TaskOnComplete;

            // Counts completions only while steps remain and no error has occurred.
            if (!_errorOccured && _currentPosition < _maxPosition)
            {
                _doneCounter++;
                if (_doneCounter >= _threadsList[_currentPosition])
                {
                    _doneCounter = 0;
                    _currentPosition++;

                    if (_currentPosition < _maxPosition)
                    {
                        _maxThreads = _threadsList[_currentPosition];
                    }
                }
            }
        }

        private void TaskOnError(LoadBundleTask loadBundleTask)
        {
            loadBundleTask.Error -= TaskOnError;
            loadBundleTask.Complete -= TaskOnComplete;
            _errorOccured = true;
            // Falls back to the first, usually smallest, limit and freezes it there.
            _maxThreads = _threadsList[0];
        }
    }
}
