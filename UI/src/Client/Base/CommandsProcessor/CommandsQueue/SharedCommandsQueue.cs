/*
 * Queue of commands that run both locally and remotely; it only builds a shared entry from the
 * arguments. It does not finish entries itself, so the processor must call Finish to release each
 * hash.
 */
using System;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;

namespace Client.Base.CommandsProcessor.CommandsQueue
{
    public class SharedCommandsQueue : CommandsQueue<CommandQueueSharedEntry>
    {
        public void EnqueueCommand(ICommand cmd, Action<VoidResult> onResult, CommandExecutionType executionType,
            CommandFailBehaviour failBehaviour, IFakeProvider fakeProvider)
        {
            var entry = new CommandQueueSharedEntry(cmd, onResult, failBehaviour, executionType, fakeProvider);
            EnqueueCommand(entry);
        }
    }
}
