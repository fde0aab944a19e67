/*
 * Routes nickname-related notices for one user; an apply-token notice asks the user's inventory to
 * try applying the unique nickname token item, and the outcome of that attempt is ignored. Both
 * handlers are virtual so a subclass can replace them.
 */
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Transferable.Notices;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
namespace SA.Shared.Logic.Modules.NoticeSystem.Handlers
{
    public class UsernameNoticeHandler : UserNoticeHandler, 
    INoticeHandlerT<ApplyNicknameTokenNotice>
    , INoticeHandlerT<ChangeNicknameNotice>

    {
        public UsernameNoticeHandler(User user)
            : base(user)
        {
        }

        public virtual void Apply(ApplyNicknameTokenNotice notice)
        {
            User.Inventory.TryApplyItem(GameParameters.ItemParams.UniqueItem.NicknameToken);
        }

        public virtual void Apply(ChangeNicknameNotice notice)
        {
        }
    }
}
