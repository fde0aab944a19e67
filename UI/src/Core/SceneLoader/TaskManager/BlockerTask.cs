using System;
using System.Collections.Generic;

namespace Core.SceneLoader.TaskManager
{
    /// <summary>
    /// Holds the queue until every listed task type is reported finished by Parent. Parent must be
    /// set before Execute is first called.
    /// </summary>
    public class BlockerTask : BaseTask
    {
        private readonly List<Type> _typesToWait; 

        public BlockerTask(List<Type> tasksTypes)
        {
            // The list is copied because it shrinks as types finish, and the caller's list must
            // stay intact.
            _typesToWait = new List<Type>(tasksTypes);
        }

        public override TaskExecuteResult Execute()
        {
            // Finished types are collected first and removed afterwards, because removing from
            // _typesToWait inside its own foreach would throw. Duplicate types are each matched,
            // so all copies get removed.
            List<Type> toDelete = null;

            foreach (var type in _typesToWait)
            {
                if (Parent.IsSpecificTaskFinished(type))
                {
                    toDelete = toDelete ?? new List<Type>();
                    toDelete.Add(type);
                }
            }

            if (toDelete != null)
            {
                foreach (var type in toDelete)
                {
                    _typesToWait.Remove(type);
                }
            }

            // An empty starting list succeeds on the first Execute.
            return _typesToWait.Count == 0 ? TaskExecuteResultType.Succeded : TaskExecuteResultType.Running;
        }
    }
}
