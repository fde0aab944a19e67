/*
 * Runs a function once on a thread-pool thread and lets callers block for its value. Run creates
 * the job and queues it at once. Result waits on a manual reset event that the worker signals in
 * finally, whether the function returned or threw, and it rethrows any captured exception wrapped
 * in ThreadedJobException. Dispose closes the event under the same lock the worker uses to signal
 * it, so a signal after disposal is skipped. Result throws once the job is disposed.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;

namespace Core.Utilities.Other
{



    /// <summary>
    /// Parent for threaded jobs 
    /// 
    /// 
    /// Sources: 
    /// http://stackoverflow.com/questions/5383621/how-to-get-return-value-from-thread
    /// https://msdn.microsoft.com/en-us/library/3dasc8as(v=vs.110).aspx
    /// </summary>
    public sealed class ThreadedJob<T> : IDisposable
    {
        private readonly Func<T> _funcToExecute;

        private ManualResetEvent _manualReset;

        private readonly object _resetLock = new object();

        private T _result;
        private Exception _exception;


        /// <summary>
        /// The constructor is private, so every job is created through the static Run and is always
        /// queued.
        /// </summary>
        private ThreadedJob(Func<T> funcToExecute)
        {
            _funcToExecute = funcToExecute;
            _manualReset = new ManualResetEvent(false);
        }

        public T Result
        {
            get
            {

                if (_manualReset == null)
                {
                    // The inner exception is null here unless the job had already failed.
                    throw new ThreadedJobException("Threaded Job is disposed", _exception);
                }

                // Blocks with no timeout. The event stays signaled, so later reads return at once.
                _manualReset.WaitOne();
                if (_exception != null)
                {
                    throw new ThreadedJobException("Threaded Job failed", _exception);
                }

                return _result;
            }
        }

        public static ThreadedJob<T> Run(Func<T> funcToExecute)
        {
            ThreadedJob<T> threadedJob = new ThreadedJob<T>(funcToExecute);
            threadedJob.Run();
            return threadedJob;
        }

        private void Run()
        {
            ThreadPool.QueueUserWorkItem(CallBack);
        }

        private void CallBack(object state)
        {
            try
            {
                _result = _funcToExecute();
            }
            catch (Exception e)
            {
                _exception = e;
            }
            finally
            {
                lock (_resetLock)
                {
                    // If Dispose has already run, the event is null and signaling is skipped.
                    _manualReset?.Set();
                }
            }
        }

        public void Dispose()
        {
            lock (_resetLock)
            {
                if (_manualReset != null)
                {
                    _manualReset.Close();
                    _manualReset = null;
                }
            }
        }

        [Serializable]
        public class ThreadedJobException : Exception
        {
            public ThreadedJobException() { }
            public ThreadedJobException(string message) : base(message) { }
            public ThreadedJobException(string message, Exception inner) : base(message, inner) { }
            protected ThreadedJobException(
                SerializationInfo info,
                StreamingContext context) : base(info, context)
            { }
        }
    }
}
