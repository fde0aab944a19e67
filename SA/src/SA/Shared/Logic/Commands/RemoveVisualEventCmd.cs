using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Removes one visual event the client has shown; an unknown id is ignored.
    /// </summary>
    [MessagePackObject]
    public sealed class RemoveVisualEventCmd : CommandBase
    {
        [Key(0)]
        public int Id { get; set; }

        public override VoidResult Execute(User user)
        {
            user.VisualEvents.RemoveEvent(Id);
            return ErrorCode.None;
        }
    }
}
