/*
 * Holds one queued command, its result callback and a finish event. OnResult records that a result
 * arrived and whether it was a rejection, then forwards it. Finish notifies subscribers such as
 * the queue, which then drops the command from its duplicate set. Identity in that set comes from
 * GetHashCode, which delegates to the command.
 */
using System;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;

namespace Client.Base.CommandsProcessor.CommandsQueue
{
    public class CommandQueueEntry
    {
        public CommandQueueEntry(ICommand command, Action<VoidResult> onExternalResult)
        {
            Command = command;
            OnExternalResult = onExternalResult;
        }

        public CommandQueueEntry(ICommand command)
        {
            Command = command;
        }

        public ICommand Command { get; private set; }
        public Action<VoidResult> OnExternalResult { get; private set; }
        public event Action<CommandQueueEntry> OnFinished;
        public bool Rejected { get; private set; }
        public bool ResultCalled { get; private set; }

        public void Init(Action<VoidResult> onExternalResult)
        {
            OnExternalResult = onExternalResult;
        }

        public void OnResult(VoidResult result)
        {
            if (result.Result == ResultCode.Rejected)
                Rejected = true;

            ResultCalled = true;
            OnExternalResult?.Invoke(result);
        }

        public void Finish()
        {
            OnFinished?.Invoke(this);
        }

        public override int GetHashCode()
        {
            return Command.GetHashCode();
        }

        public override string ToString()
        {
            return Command != null ? Command.GetType().ToString() : base.ToString();
        }

        /// <summary>
        /// Does nothing here; subclasses override it to react to a timed-out entry.
        /// </summary>
        public virtual void OnTimeout()
        {

        }
    }
}
