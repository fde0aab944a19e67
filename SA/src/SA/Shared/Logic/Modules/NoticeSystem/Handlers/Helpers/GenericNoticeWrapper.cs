/*
 * Adapts a handler for one notice type to the untyped Notice interface. The generic subclass
 * stores the handler and typeof(TNotice), which it exposes as NoticeType. Its Apply casts the
 * incoming notice to TNotice before forwarding, so a notice of any other type throws
 * InvalidCastException. GetHandler returns the wrapper itself.
 */
using System;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Modules.NoticeSystem.Handlers.Helpers
{
    public abstract class GenericNoticeWrapper : INoticeHandler, INoticeHandlerT<Notice>
    {
        protected GenericNoticeWrapper()
        {
        }

        public abstract Type NoticeType { get; }

        public abstract void Apply(Notice notice);

        public GenericNoticeWrapper GetHandler()
        {
            return this;
        }
    }

    public sealed class GenericNoticeWrapper<TNotice> : GenericNoticeWrapper where TNotice : Notice
    {
        private readonly INoticeHandlerT<TNotice> _handler;
        private readonly Type _noticeType;

        public GenericNoticeWrapper(INoticeHandlerT<TNotice> handler)
        {
            if (handler == null)
                throw new ArgumentNullException(nameof(handler));
            _handler = handler;
            _noticeType = typeof(TNotice);
        }

        public override Type NoticeType => _noticeType;

        public override void Apply(Notice notice)
        {
            _handler.Apply((TNotice)notice);
        }
    }
}
