/*
 * Routes each notice to a handler chosen by the notice's exact runtime type, using a
 * type-to-factory map supplied by the caller. The factory is called again on every dispatch. A
 * notice whose type has no entry, including a subclass of a mapped type, is logged as an error and
 * dropped.
 */
using System;
using System.Collections.Generic;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract
{
    public sealed class NoticeHandlerDispatcher : INoticeHandler, INoticeHandlerT<Notice>
    {
        private readonly Dictionary<Type, Func<INoticeHandler>> _handlerProviders;

        public NoticeHandlerDispatcher(Dictionary<Type, Func<INoticeHandler>> handlerProviders)
        {
            _handlerProviders = handlerProviders;
        }

        public void Apply(Notice notice)
        {
            Dispatch(notice);
        }

        private void Dispatch(Notice notice)
        {
            Type noticeType = notice.GetType();
            Func<INoticeHandler> handlerFactory;
            if (!_handlerProviders.TryGetValue(noticeType, out handlerFactory))
            {
                SharedLogs.Instance.LogError("Could not find handler for " + noticeType);
                return;
            }

            INoticeHandler handler = handlerFactory();
            handler.Apply(notice);
        }
    }
}
