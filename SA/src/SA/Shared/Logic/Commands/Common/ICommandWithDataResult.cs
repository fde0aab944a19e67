/*
 * Extends ICommand with ExecuteWithData, which returns a DataResult of T alongside the plain
 * VoidResult methods.
 */
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands.Common
{
    public interface ICommandWithDataResult<T> : ICommand
    {
        DataResult<T> ExecuteWithData(User user);
    }
}
