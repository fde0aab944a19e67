/*
 * Declares a startable, stoppable task whose Complete and Error callbacks receive the concrete
 * task type T.
 */
using System;

namespace SA.Common
{
    public interface ITask<T> where T : class, ITask<T>
    {
        Action<T> Complete { get; set; }
        Action<T> Error { get; set; }

        void Start();
        void Stop();
    }
}
