/*
 * Adds client reactions to daily event notices and reports that the shared base handler
 * dispatches, passing each start, finish and place change on to the client's events store.
 */
using Client.Wrappers;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Transferable.Notices;

namespace Client.Helpers
{
    public sealed class ClientDailyEventReportHandler : DailyEventReportHandler
    {
        /// <summary>
        /// Looked up through the GameClient singleton on every access, so that instance must exist
        /// before any OnApply override runs.
        /// </summary>
        private ClientEventsStore EventsStore => GameClient.Instance.EventsStore;

        public ClientDailyEventReportHandler(User user) : base(user) { }

        protected override void OnApply(DailyEventStartedNotice notice)
        {
            EventsStore.EventStarted();
        }

        protected override void OnApply(DailyEventFinishedReport report)
        {
            EventsStore.EventFinished();
        }

        protected override void OnApply(DailyEventPlaceChangedNotice notice)
        {
            EventsStore.EventPlaceChanged(notice);
        }
    }
}
