/*
 * Corporation user notice that adds a removal reason to the inherited user id and name.
 */
using MessagePack;
using SA.Shared.Logic.Modules.World.Corporations;

namespace SA.Shared.Logic.Transferable.Notices.Corporations
{
    [MessagePackObject]
    public sealed class MemberLeftTheCorporationNotice : CorporationUserNoticeBase
    {
        public MemberLeftTheCorporationNotice()
        {
        }

        /// <summary>
        /// Hands id and name to the base constructor first, then stores the reason.
        /// </summary>
        public MemberLeftTheCorporationNotice(int userId, string userName, CorporationMemberRemovalReason reason) : base(userId, userName)
        {
            Reason = reason;
        }

        /// <summary>
        /// Key 2 follows the base's keys 0 and 1.
        /// </summary>
        [Key(2)]
        public CorporationMemberRemovalReason Reason { get; set; }
    }
}
