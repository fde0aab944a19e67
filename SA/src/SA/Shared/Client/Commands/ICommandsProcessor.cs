/*
 * Declares a command queue; each enqueue names a fail behaviour and may also take a result
 * callback and an IFakeProvider, both of which are null when omitted.
 */
using SA.Common.RandomUtilities;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using System;

namespace SA.Shared.Client.Commands
{
    public interface ICommandsProcessor
    {
        void EnqueueCommand(ICommand cmd, CommandExecutionType type, CommandFailBehaviour failType, Action<VoidResult> onResult = null, IFakeProvider fakeProvider = null);
        /// <summary>
        /// This overload is the same as the one above but without an explicit execution type.
        /// </summary>
        void EnqueueCommand(ICommand cmd, CommandFailBehaviour failType, Action<VoidResult> onResult = null, IFakeProvider fakeProvider = null);
    }
}
