using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Removes the visual events the client has shown; unknown ids are ignored.
    /// </summary>
    [MessagePackObject]
    public sealed class RemoveVisualEventsCmd : CommandBase
    {
        [Key(0)]
        public int[] Ids { get; set; }

        public override VoidResult Execute(User user)
        {
            if (Ids != null)
            {
                user.VisualEvents.RemoveEvents(Ids);
            }

            return ErrorCode.None;
        }
    }
}
