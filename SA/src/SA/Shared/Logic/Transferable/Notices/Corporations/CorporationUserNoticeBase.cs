/*
 * Abstract base for corporation notices about one user, holding that user's id at key 0 and name
 * at key 1.
 */
using MessagePack;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices.Corporations
{
    public abstract class CorporationUserNoticeBase : Notice
    {
        protected CorporationUserNoticeBase()
        {
        }

        protected CorporationUserNoticeBase(int userId, string userName)
        {
            UserId = userId;
            UserName = userName;
        }

        /// <summary>
        /// Subclasses must number their own keys from 2 so they do not collide with these two.
        /// </summary>
        [Key(0)]
        public int UserId { get; set; }

        [Key(1)]
        public string UserName { get; set; }
    }
}
