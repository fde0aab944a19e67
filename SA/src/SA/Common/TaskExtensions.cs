/*
 * Extension methods that limit how long a caller waits on a task. WithCancellation stops waiting
 * when a token fires. The WithTimeout overloads throw TimeoutException when a delay finishes
 * first. Each one races the task against a second task with Task.WhenAny, and the original task is
 * never cancelled, so it keeps running after the caller stops waiting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

// ReSharper disable MethodSupportsCancellation

#pragma warning disable 1998

namespace SA.Common
{
    public static class TaskExtensions
    {
        public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<object>();
                
            // The registration completes tcs when the token fires. Disposing it at the end of the
            // using block means a later cancellation cannot touch tcs once the task has won.
            using (cancellationToken.Register(s => ((TaskCompletionSource<object>) s).TrySetResult(null), tcs)) 
            {
                var completedTask = await Task.WhenAny(task, tcs.Task);
                if (ReferenceEquals(completedTask, tcs.Task)) throw new OperationCanceledException(cancellationToken);
            }

            return await task;
        }
        
        public static Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout)
          => WithTimeout(task, timeout, CancellationToken.None);

        public static Task WithTimeout(this Task task, TimeSpan timeout)
          => WithTimeout(task, timeout, CancellationToken.None);

        public static async Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout, CancellationToken cancellationToken)
        {
          var delay = Task.Delay(timeout, cancellationToken);
          var completed = await Task.WhenAny(task, delay);
          // A cancelled token also ends the delay early, but then no timeout is raised, and the
          // method goes on to wait for the task itself.
          if (!cancellationToken.IsCancellationRequested && completed == delay)
            throw new TimeoutException();
          return await task;
        }

        public static async Task WithTimeout(this Task task, TimeSpan timeout, CancellationToken cancellationToken)
        {
            var delay = Task.Delay(timeout, cancellationToken);
            var completed = await Task.WhenAny(task, delay);
            if (!cancellationToken.IsCancellationRequested && completed == delay)
                throw new TimeoutException();

            await task;
        }
    }

}
