/*
 * Lets callers pass the online flag to any INoticeHandler: a ClientUserNoticeHandler gets the
 * two-argument Apply, while any other handler logs an error and falls back to Apply(report),
 * dropping the flag.
 */
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Storable.Reports;

namespace SA.Shared.Client.Context
{
    public static class ClientNoticeHandlerExtension
	{
        public static void Apply(this INoticeHandler handler, Report report, bool online)
        {
            if (handler is ClientUserNoticeHandler clientNoticeHandler)
            {
                clientNoticeHandler.Apply(report, online);
            }
            else
            {
                SharedLogs.Instance.LogError(
                    string.Format("Attempt to call {0} as ClientReportHandler", handler.GetType()));
                handler.Apply(report);
            }
        }
	}
}
