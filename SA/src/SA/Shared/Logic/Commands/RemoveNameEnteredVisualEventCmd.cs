using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.VisualEvents;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Removes the nickname visual event once the client has shown the entered name.
    /// </summary>
    [MessagePackObject]
    public sealed class RemoveNameEnteredVisualEventCmd : CommandBase
    {
        public override VoidResult Execute(User user)
        {
            user.VisualEvents.RemoveEvents(typeof(NicknameChangeVisualEvent));
            return ErrorCode.None;
        }
    }
}
