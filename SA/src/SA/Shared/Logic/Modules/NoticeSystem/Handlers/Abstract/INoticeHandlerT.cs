/*
 * Applies one notice type; because T is contravariant, a Notice handler also serves notice
 * subtypes.
 */
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract {
    public interface INoticeHandlerT<in T> where T : Notice {
        void Apply(T notice);
    }
}
