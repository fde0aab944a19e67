/*
 * Notice with no members; its union tag alone tells the receiver which event occurred.
 */
using MessagePack;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public sealed class ApplyNicknameTokenNotice : Notice
    {
        public ApplyNicknameTokenNotice()
        {
        }
    }
}
