/*
 * Helpers that run or await work so that failures are written to a logger instead of reaching the
 * caller. Succeeded is the shared check: it logs each inner exception of a faulted task and
 * reports whether the task ran to completion, and WrapAsync attaches it as a continuation. The
 * SafeRunTask and async void VoidAwait overloads catch exceptions inside the work and log them, so
 * their outcome never shows up as a fault.
 */
using System;
using System.Threading.Tasks;

namespace SA.Common
{
    public static class TaskUtilities
    {
        public static void WrapAsync(this Task task)
        {
            // The continuation runs Succeeded, so a fault is observed and logged. Its bool result
            // is dropped.
            task.ContinueWith(Succeeded);
        }

        /// <summary>
        /// The result only has meaning after the task has finished: an unfinished task is neither
        /// faulted nor cancelled, so it yields true.
        /// </summary>
        public static bool Succeeded(this Task task)
        {
            if (task.IsFaulted)
            {
                if (task.Exception != null)
                {
                    // Handle calls the callback once per inner exception. Returning true marks
                    // each one as handled, so Handle does not rethrow.
                    task.Exception.Handle(ex =>
                    {
                        SA.Logging.Logger.Instance.WriteError(ex);
                        return true;
                    });
                }
                else
                {
                    SA.Logging.Logger.Instance.WriteError("Unknown task failed");
                }
                
                return false;
            }

            // Cancellation counts as failure, but it is not logged.
            if (task.IsCanceled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Run action in task and silence all exceptions.
        /// </summary>
        /// <param name="action"> Action to execute. </param>
        /// <param name="longRunning"> Will use long task or just task. </param>
        public static Task SafeRunTask(Action action, bool longRunning = false)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            // Failures of long-running work are logged through LoggerWorkers, and failures on the
            // pooled Task.Run path below are logged through Logger.
            if (longRunning)
            {
                return Task.Factory.StartNew(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        SA.Logging.LoggerWorkers.Instance.WriteError(ex);
                    }
                }, TaskCreationOptions.LongRunning);
            }
            
            return Task.Run(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    SA.Logging.Logger.Instance.WriteError(ex);
                }
            });
        }

        /// <summary>
        ///     Run task in task and silence all exeptions.
        /// </summary>
        public static Task SafeRunTask(Func<Task> func)
        {
            if (func == null)
            {
                throw new ArgumentNullException(nameof(func));
            }
            
            // Task.Run with an async lambda returns a task that ends when the awaited func task
            // ends. Both exceptions thrown synchronously by func and faults of its task are caught
            // here.
            return Task.Run(async () =>
            {
                try
                {
                    await func();
                }
                catch (Exception ex)
                {
                    SA.Logging.Logger.Instance.WriteError(ex);
                }
            });
        }
        
        /// <summary>
        /// Because this is async void, the caller cannot await completion. Exceptions are logged
        /// here because none can reach the caller.
        /// </summary>
        public static async void VoidAwait(Func<Task> awaitableAction)
        {
            try
            {
                await awaitableAction();
            }
            catch (Exception ex)
            {
                SA.Logging.Logger.Instance.WriteError(ex);
            }
        }
        
        public static async void VoidAwait<T1>(this T1 arg1, Func<T1, Task> awaitableAction)
        {
            try
            {
                await awaitableAction(arg1);
            }
            catch (Exception ex)
            {
                SA.Logging.Logger.Instance.WriteError(ex);
            }
        }
        
        public static async void VoidAwait<T1, T2>(T1 arg1, T2 arg2, Func<T1, T2, Task> awaitableAction)
        {
            try
            {
                await awaitableAction(arg1, arg2);
            }
            catch (Exception ex)
            {
                SA.Logging.Logger.Instance.WriteError(ex);
            }
        }
        
        public static async void VoidAwait<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3, Func<T1, T2, T3, Task> awaitableAction)
        {
            try
            {
                await awaitableAction(arg1, arg2, arg3);
            }
            catch (Exception ex)
            {
                SA.Logging.Logger.Instance.WriteError(ex);
            }
        }
    }
}
