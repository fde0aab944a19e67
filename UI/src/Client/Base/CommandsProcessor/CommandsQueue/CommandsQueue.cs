/*
 * A FIFO queue of command entries that refuses a command whose hash is already pending. It raises
 * OnCommandEnqueued so a processor can start draining. A hash stays reserved until its entry calls
 * Finish, not merely until the entry is dequeued. ClearQueue rejects the waiting entries with a
 * queue-clearing error through their own callbacks.
 */
using System;
using System.Collections.Generic;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Cheats;
using SA.Shared.Logic.Commands.Results;

namespace Client.Base.CommandsProcessor.CommandsQueue
{
    public abstract class CommandsQueue<T> where T : CommandQueueEntry
    {
        private readonly Queue<T> _queue = new Queue<T>();
        private readonly HashSet<int> _commandHashes = new HashSet<int>();

        public event Action OnCommandEnqueued;

        protected void EnqueueCommand(T entry)
        {
            // Duplicates are detected by hash alone, so two different commands with equal hashes
            // count as the same request.
            if (!_commandHashes.Add(entry.GetHashCode()))
                return; // Ignore requests if user is waiting for response to the same request
            
            entry.OnFinished += OnFinished;
            _queue.Enqueue(entry);
            OnCommandEnqueued?.Invoke();
        }

        private void OnFinished(CommandQueueEntry commandQueueEntry)
        {
            _commandHashes.Remove(commandQueueEntry.GetHashCode());
            commandQueueEntry.OnFinished -= OnFinished;
        }

        public T DequeueEntry()
        {
            return _queue.Dequeue();
        }

        public bool HasEntries
        {
            get { return _queue.Count > 0; }
        }

        public void ClearQueue()
        {
            if (_queue.Count == 0)
                return;
            
            SharedLogs.Instance.LogInfo("Clearing the commands queue:");
            while (_queue.Count > 0)
            {
                // Stops at a skip-tutorial cheat command, leaving it and every entry behind it in
                // the queue, while the hash set below is still cleared.
                if(_queue.Peek().Command is Cheat_SkipTutorialCmd)
                {
                    SharedLogs.Instance.LogError($"Skip rejecting skip tutorial command");
                    break;
                }
                var entry = _queue.Dequeue();
                SharedLogs.Instance.Log("Rejecting " + entry);
                entry.OnResult(VoidResult.CreateRejected(ErrorCode.System_CommandsQueueClearing));
            }

            // Clearing all hashes also releases entries already dequeued and still in flight, so a
            // repeat of one of them can be queued again.
            _commandHashes.Clear();
        }
    }
}
