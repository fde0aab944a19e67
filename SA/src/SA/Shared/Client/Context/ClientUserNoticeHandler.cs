/*
 * Extends the base user notice handler so that the client applies a report only when it is online;
 * calls made while offline do nothing.
 */
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Client.Context
{
    public sealed class ClientUserNoticeHandler : UserNoticeHandlerBase
    {
        public ClientUserNoticeHandler(User user, NoticeHandlerDispatcher dispatcher) : base(user, dispatcher) {}

        public void Apply(SA.Shared.Logic.Storable.Reports.Report report, bool online) {
            if(online)
            {
                // This resolves to the one-argument Apply overload rather than this method, so it
                // does not recurse.
                Apply(report);
            }
        }
    }
}
