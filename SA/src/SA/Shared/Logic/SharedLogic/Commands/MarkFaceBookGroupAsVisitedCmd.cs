using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.SharedLogic.Commands
{
    /// <summary>
    /// Records that the user has visited the community group and raises the event that moves the
    /// "visit the group" quest on.
    /// </summary>
    [MessagePackObject]
    public sealed class MarkFaceBookGroupAsVisitedCmd : CommandBase
    {
        public override VoidResult Execute(User user)
        {
            if (user.FaceBookGroupVisited)
            {
                return ErrorCode.None;
            }

            user.FaceBookGroupVisited = true;
            user.Context.SocialNetworksEventRiser.OnFaceBookGroupVisited();
            user.MarkChanged();
            return ErrorCode.None;
        }
    }
}
