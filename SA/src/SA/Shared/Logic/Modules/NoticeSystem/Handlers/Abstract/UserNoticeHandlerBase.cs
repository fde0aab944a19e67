/*
 * Base for user-bound handlers that log each notice with the user's id and then forward it to a
 * shared NoticeHandlerDispatcher, which routes it by type. User and dispatcher must both be
 * non-null. Because Apply is virtual, an override skips the logging and forwarding unless it calls
 * the base.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract
{
    public abstract class UserNoticeHandlerBase : INoticeHandler, INoticeHandlerT<Notice>
    {
        private readonly User _user;
        private readonly NoticeHandlerDispatcher _dispatcher;

        protected UserNoticeHandlerBase(User user, NoticeHandlerDispatcher dispatcher)
        {
            if (user == null)
                throw new ArgumentNullException(nameof(user));
            if (dispatcher == null)
                throw new ArgumentNullException(nameof(dispatcher));
            _user = user;
            _dispatcher = dispatcher;
        }

        public virtual void Apply(Notice notice)
        {
            SharedLogs.Instance.LogInfo($"applying notice {notice} for user {_user.Id}");
            _dispatcher.Apply(notice);
        }
    }
}
