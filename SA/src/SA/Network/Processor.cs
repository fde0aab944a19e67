/*
 * Queues each incoming message behind the previous one from the same Communication and runs it on
 * the configured scheduler. A semaphore caps how many receives run at once across all
 * Communications. _tails holds the last queued task per Communication under _syncLock. Each task
 * removes its own entry when it finishes, provided nothing newer has been queued.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using SA.Network.Abstract;
using SA.Network.Common;
using SA.Network.Messages;
using SA.Network.Receivers;

namespace SA.Network
{
    /// <summary>
    /// Takes messages off the DotNetty threads and runs them through the main receiver on the
    /// configured task scheduler, at most MaxDegreeOfParallelism at a time. Messages of one
    /// Communication keep their order.
    /// </summary>
    public sealed class Processor : IProcessor
    {
        private readonly MainReceiver _receiver;
        private readonly ILogger _logger;
        private readonly TaskScheduler _taskScheduler;
        private readonly SemaphoreSlim _parallelism;
        private readonly object _syncLock = new object();
        private readonly System.Collections.Generic.Dictionary<Communication, Task> _tails =
            new System.Collections.Generic.Dictionary<Communication, Task>();

        public Processor(MainReceiver receiver, ILogger logger, ConcurrencyConfig concurrencyConfig)
        {
            _receiver = receiver ?? throw new ArgumentNullException(nameof(receiver));
            _logger = logger;
            _taskScheduler = concurrencyConfig.TaskScheduler;
            // The semaphore is shared by all Communications, so a message may still wait here
            // after its turn in its own queue has come.
            _parallelism = new SemaphoreSlim(concurrencyConfig.MaxDegreeOfParallelism);
        }

        public void ScheduleProcessing(INetworkMessage networkMessage, Communication communication)
        {
            lock (_syncLock)
            {
                _tails.TryGetValue(communication, out var tail);
                // TaskContinuationOptions.None runs the next message even if the previous task
                // faulted. Unwrap makes next complete when Process finishes, not when it starts,
                // so message B on a connection begins only after A's receive is done.
                var next = (tail ?? Task.CompletedTask).ContinueWith(
                    _ => Process(networkMessage, communication),
                    CancellationToken.None, TaskContinuationOptions.None, _taskScheduler).Unwrap();
                _tails[communication] = next;
                next.ContinueWith(done =>
                {
                    lock (_syncLock)
                    {
                        // The entry is removed only if no later message replaced it, so the chain
                        // of a busy Communication is kept.
                        if (_tails.TryGetValue(communication, out var last) && last == done)
                            _tails.Remove(communication);
                    }
                }, TaskScheduler.Default);
            }
        }

        private async Task Process(INetworkMessage networkMessage, Communication communication)
        {
            await _parallelism.WaitAsync();
            try
            {
                await _receiver.Receive(communication, networkMessage);
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, so this message's task still completes
                // normally.
                _logger.LogException(e, $"Processing {networkMessage.GetType()} failed: ");
            }
            finally
            {
                _parallelism.Release();
            }
        }
    }
}
