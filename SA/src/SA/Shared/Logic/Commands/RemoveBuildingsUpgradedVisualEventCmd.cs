using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.VisualEvents;

namespace SA.Shared.Logic.Commands
{
    /// <summary>
    /// Removes every "building upgraded" visual event once the client has shown them.
    /// </summary>
    [MessagePackObject]
    public sealed class RemoveBuildingsUpgradedVisualEventCmd : CommandBase
    {
        public override VoidResult Execute(User user)
        {
            user.VisualEvents.RemoveEvents(typeof(BuildingUpgradedVisualEvent));
            return ErrorCode.None;
        }
    }
}
