using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract {
    /// <summary>
    /// Applies a notice of any type to the state it belongs to.
    /// </summary>
    public interface INoticeHandler {
        void Apply(Notice notice);
    }
}
