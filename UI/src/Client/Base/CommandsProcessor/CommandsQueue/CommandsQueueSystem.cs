/*
 * Entry point for new commands. It owns one shared and one remote queue and routes each incoming
 * command to the shared queue. A blocked system instead answers the caller at once with Rejected.
 * A command whose CanRejectForSync holds for the current user is answered at once with Success and
 * is never executed. Nothing here unblocks the system; Uninit blocks it and then rejects whatever
 * both queues still hold.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace Client.Base.CommandsProcessor.CommandsQueue
{
    public abstract class CommandsQueueSystem : ICommandsQueueSystem
    {
        private bool _blocked;
        private readonly Func<User> _userProvider;

        private readonly SharedCommandsQueue _sharedQueue = new SharedCommandsQueue();
        public SharedCommandsQueue SharedQueue => _sharedQueue;

        private readonly RemoteCommandsQueue _remoteQueue = new RemoteCommandsQueue();
        public RemoteCommandsQueue RemoteQueue => _remoteQueue;

        protected CommandsQueueSystem(Func<User> userProvider)
        {
            _userProvider = userProvider;
        }

        public void EnqueueCommand(ICommand cmd, Action<VoidResult> onResult,
            CommandExecutionType executionType, CommandFailBehaviour failBehaviour, IFakeProvider fakeProvider)
        {
            if (_blocked)
            {
                SharedLogs.Instance.LogWarning(
                    $"Skip command {cmd.GetType()} due to the [blocked] state of the queue");
                onResult?.Invoke(VoidResult.CreateRejected());
                return;
            }

            // _userProvider is called on every enqueue, so it must return the user as of that
            // moment.
            if (cmd.CanRejectForSync(_userProvider()))
            {
                SharedLogs.Instance.LogWarning($"Rejecting command {cmd.GetType()} as successfull");
                onResult?.Invoke(VoidResult.CreateSuccess());
                return;
            }

            _sharedQueue.EnqueueCommand(cmd, onResult, executionType, failBehaviour, fakeProvider);
        }

        public void Block()
        {
            _blocked = true;
        }

        public virtual void Uninit()
        {
            Block();
            _sharedQueue.ClearQueue();
            _remoteQueue.ClearQueue();
        }
    }
}
