/*
 * Exposes the client report store's three events as virtual no-op hooks for subclasses.
 * ReloadValues reads the store from GameClient before calling base.ReloadValues. Subscribe
 * attaches the hooks with +=, and Unsubscribe detaches them with -= only when a store has been
 * loaded.
 */
using Client.Wrappers;
using SA.Shared.Logic.Storable.Reports;
using System.Collections.Generic;

namespace Client.Monitors
{
    public class ReportsEventsMonitor : EventsMonitor
    {
        protected ClientReportStore ReportStore { get; private set; }

        protected override void ReloadValues()
        {
            ReportStore = GameClient.Instance.ReportStore;

            base.ReloadValues();
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            ReportStore.OnReportApplied += ReportApplied;
            ReportStore.UnreadCounterChanged += ReportUnreadCountChanged;
            ReportStore.ReportsRemoved += ReportsRemoved;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            // With no store loaded there is nothing to detach; the base unsubscribe has already
            // run by this point.
            if(ReportStore == null)
                return;

            ReportStore.OnReportApplied -= ReportApplied;
            ReportStore.UnreadCounterChanged -= ReportUnreadCountChanged;
            ReportStore.ReportsRemoved -= ReportsRemoved;
        }

        protected virtual void ReportApplied(Report report) { }
        protected virtual void ReportUnreadCountChanged(ClientReportStore.ReportCategory reportCategory, int newCount) { }
        protected virtual void ReportsRemoved(IList<Report> deletedReports) { }
    }
}
