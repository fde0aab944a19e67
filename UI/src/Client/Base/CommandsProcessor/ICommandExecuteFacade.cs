/*
 * Runs a command and reports completion through a callback taking VoidResult.
 */
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;

namespace Client.Base.CommandsProcessor
{
    public interface ICommandExecuteFacade
    {
        void Execute(ICommand cmd, System.Action<VoidResult> callback);
    }
}
