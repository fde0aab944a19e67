using JALMENIA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using JALMENIA.Shared.Logic.Modules.UserLogic;
using JALMENIA.Shared.Logic.Parameters;
using JALMENIA.Shared.Logic.Localization.Services;
using JALMENIA.Shared.Logic.Transferable.Notices;
namespace JALMENIA.Shared.Logic.Modules.NoticeSystem.Handlers
{
    /// <summary>
    /// Handles the nickname notices for one user; each Apply overload is picked by the notice type
    /// it is registered under in the handler map.
    /// </summary>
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
            // Only consumes a nickname token from the inventory; the notice payload itself is not
            // read.
            User.Inventory.TryApplyItem(GameParameters.ItemParams.UniqueItem.NicknameToken);
        }

        /// <summary>
        /// Left empty, so a nickname change notice is accepted by the map but has no effect here.
        /// </summary>
        public virtual void Apply(ChangeNicknameNotice notice)
        {
        }
    }
}
