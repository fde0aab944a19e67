/*
 * Base for handlers bound to one user; a null user is rejected at construction, and subclasses
 * reach the user through User.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract
{
    public abstract class UserNoticeHandler
    {
        private readonly User _user;

        protected UserNoticeHandler(User user)
        {
            if (user == null)
                throw new ArgumentNullException(nameof(user));
            _user = user;
        }

        protected User User => _user;
    }
}
