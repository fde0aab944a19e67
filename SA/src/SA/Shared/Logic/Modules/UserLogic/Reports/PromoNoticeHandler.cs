/*
 * Applies promo updates to the user's promo module: listed promos are added, then listed keys are
 * removed. A bought notice is handled exactly like an update.
 */
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Transferable.Notices;
namespace SA.Shared.Logic.Modules.UserLogic.Reports
{
    public class PromoNoticeHandler : UserNoticeHandler,
        INoticeHandlerT<PromosUpdatedNotice>, INoticeHandlerT<PromoBoughtNotice>
    {
        #region .ctor

        public PromoNoticeHandler(User user) : base(user) { }

        #endregion

        #region Operations

        public virtual void Apply( PromosUpdatedNotice notice )
        {
            // Null lists are skipped. Additions run before removals, so for a key in both lists
            // the removal runs last.
            if (notice.ToAdd != null)
            {
                foreach (var promoInfo in notice.ToAdd)
                {
                    User.PromoModule.AddPromo(promoInfo);
                }
            }

            if (notice.ToRemove != null)
            {
                foreach (var key in notice.ToRemove)
                {
                    User.PromoModule.RemovePromo(key);
                }
            }
        }

        public virtual void Apply( PromoBoughtNotice notice )
        {
            // PromoBoughtNotice is handled entirely by the update overload.
            Apply((PromosUpdatedNotice)notice);
        }

        #endregion
    }
}
