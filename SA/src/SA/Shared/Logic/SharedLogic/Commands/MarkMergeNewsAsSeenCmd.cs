using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic.News;

namespace SA.Shared.Logic.SharedLogic.Commands
{
    /// <summary>
    /// Marks the server merge news of the given NewsType as seen, so it is not shown again.
    /// </summary>
    [MessagePackObject]
    public sealed class MarkMergeNewsAsSeenCmd : CommandBase
    {
        public MarkMergeNewsAsSeenCmd()
        {
        }

        [Key(0)]
        public byte Type { get; set; }

        public override VoidResult Execute(User user)
        {
            if (Type == (byte) NewsType.Breaking)
            {
                user.MergeBreakingNewsSeen = true;
            }
            else
            {
                user.MergeNewsSeen = true;
            }

            user.MarkChanged();
            return ErrorCode.None;
        }
    }
}
