/*
 * Queue of commands bound for the server. Each entry finishes itself as soon as its result
 * arrives, which releases its duplicate slot before the caller's callback runs.
 */
using System;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;

namespace Client.Base.CommandsProcessor.CommandsQueue
{
    public class RemoteCommandsQueue : CommandsQueue<CommandQueueEntry>
    {
        public void EnqueueCommand(ICommand command, Action<VoidResult> onResult)
        {
            var entry = new CommandQueueEntry(command);
            entry.Init(result =>
            {
                entry.Finish();
                onResult(result);
            });
            EnqueueCommand(entry);
        }
    }
}
