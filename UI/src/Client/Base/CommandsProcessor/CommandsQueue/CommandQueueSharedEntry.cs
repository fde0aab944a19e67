/*
 * Extends a queue entry with the per-call fail behaviour, execution type, optional fake provider
 * and the locally computed result. ExecuteLocal validates the command against the user and
 * executes it only when validation succeeds. LocalResult keeps whichever of those two results came
 * last. SetCrashed stores an unhandled-exception failure in its place.
 */
using System;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace Client.Base.CommandsProcessor.CommandsQueue
{
    public class CommandQueueSharedEntry : CommandQueueEntry
    {
        public CommandQueueSharedEntry(ICommand command, Action<VoidResult> onExternalResult, CommandFailBehaviour failBehaviour, CommandExecutionType executionType, IFakeProvider fakeProvider) :
            base(command, onExternalResult)
        {
            FailBehaviour = failBehaviour;
            ExecutionType = executionType;
            FakeProvider = fakeProvider;
        }

        public CommandFailBehaviour FailBehaviour { get; private set; }
        public CommandExecutionType ExecutionType { get; private set; }
        public IFakeProvider FakeProvider { get; private set; }
        public VoidResult LocalResult { get; private set; }

        public void ExecuteLocal(User user)
        {
            LocalResult = Command.Validate(user);
            if (LocalResult.Success)
                LocalResult = Command.Execute(user);
        }

        /// <summary>
        /// EnableStub and DisableStub do nothing when no fake provider was given.
        /// </summary>
        public void EnableStub()
        {
            if (FakeProvider != null)
                FakeProvider.EnableStub();
        }

        public void DisableStub()
        {
            if (FakeProvider != null)
                FakeProvider.DisableStub();
        }

        public void SetCrashed(Exception exception)
        {
            LocalResult = VoidResult.CreateFailed(ErrorCode.System_ExceptionUnhandled, exception.ToString());
        }

        /// <summary>
        /// A timed-out entry turns its stub off so it does not stay enabled after the wait is
        /// abandoned.
        /// </summary>
        public override void OnTimeout()
        {
            base.OnTimeout();
            DisableStub();
        }
    }
}
