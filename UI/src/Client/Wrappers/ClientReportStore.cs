using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;

namespace Client.Wrappers
{
    /// <summary>
    /// The reports of the session, newest first: the offline ones sent at login and the ones that
    /// arrive while playing. It keeps the read state of each report, counts the unread ones by
    /// category, and keeps the number of the latest report for the server.
    /// </summary>
    public class ClientReportStore : ClientBase
    {
        public enum ReportCategory
        {
            Battle,
            Espionage,
            Transport,
            Warning,
            Corporation,
            League,
            Event,
            Other
        }

        /// <summary>
        /// At most this many reports are kept; the oldest go first.
        /// </summary>
        public const int MaxReports = 100;

        private readonly Dictionary<int, ClientReportStatus> _statuses = new Dictionary<int, ClientReportStatus>();
        /// <summary>
        /// When the player first saw each report in the list (UTC), by report id.
        /// </summary>
        private readonly Dictionary<int, DateTime> _seenTimes = new Dictionary<int, DateTime>();

        public event Action<Report> OnReportApplied;
        public event Action<ReportCategory, int> UnreadCounterChanged;
        public event Action<IList<Report>> ReportsRemoved;

        public ClientReportStore()
        {
            Reports = new List<Report>();
        }

        public List<Report> Reports { get; private set; }

        /// <summary>
        /// The number (id) of the latest report the client holds.
        /// </summary>
        public int LastNumber { get; private set; }

        public override void Init(User user, bool newRegistration)
        {
            base.Init(user, newRegistration);
        }

        /// <summary>
        /// A live report is applied to the game state as a notice before it is stored; an offline
        /// one is only stored.
        /// </summary>
        public void OnReport(Report report, bool live)
        {
            if (report == null)
            {
                return;
            }

            if (live && LogicContext != null && LogicContext.NoticeHandler != null)
            {
                LogicContext.NoticeHandler.Apply(report);
            }

            AddReport(report);
        }

        public void OnOfflineReportsCommand(IEnumerable<Report> reports)
        {
            if (reports == null)
            {
                return;
            }

            foreach (var report in reports.Where(r => r != null).OrderBy(r => r.TimeCreatedUTC))
            {
                AddReport(report);
            }
        }

        /// <summary>
        /// A server that knows fewer reports than the client (a reset account or realm) makes the
        /// client drop its reports and start again from none; otherwise the client keeps its number,
        /// and the server sends the reports after it as offline reports.
        /// </summary>
        public void ValidateLastReportNumber(int serverLastNumber)
        {
            if (LastNumber <= serverLastNumber)
            {
                return;
            }

            var removed = Reports.ToList();
            Reports.Clear();
            _statuses.Clear();
            _seenTimes.Clear();
            ReportsRemoved?.Invoke(removed);
            RaiseAllUnreadCounters();
            LastNumber = 0;
        }

        public bool IsRead(Report report)
        {
            return GetStatus(report) == ClientReportStatus.Read;
        }

        /// <summary>
        /// When the report was first shown in the list this session (UTC), or null if not yet.
        /// </summary>
        public DateTime? GetSeenTime(Report report)
        {
            DateTime time;
            return report != null && _seenTimes.TryGetValue(report.Id, out time) ? time : null;
        }

        public void MarkAsSeen(Report report)
        {
            if (report != null && !_seenTimes.ContainsKey(report.Id))
            {
                _seenTimes[report.Id] = DateTime.UtcNow;
            }
        }

        public ClientReportStatus GetStatus(Report report)
        {
            if (report == null)
            {
                return ClientReportStatus.Unread;
            }

            ClientReportStatus status;
            if (_statuses.TryGetValue(report.Id, out status))
            {
                return status;
            }

            return report.IsUnread ? ClientReportStatus.Unread : ClientReportStatus.Read;
        }

        /// <summary>
        /// Raises the status of a report; a status is never lowered.
        /// </summary>
        public void MarkAsRead(Report report, ClientReportStatus status)
        {
            if (report == null || GetStatus(report) >= status)
            {
                return;
            }

            var wasUnread = GetStatus(report) == ClientReportStatus.Unread;
            _statuses[report.Id] = status;
            if (status == ClientReportStatus.Read)
            {
                report.MarkAsRead();
            }

            if (wasUnread)
            {
                RaiseUnreadCounter(GetCategory(report));
            }
        }

        public int GetUnreadCount(ReportCategory category)
        {
            return Reports.Count(r => GetCategory(r) == category && GetStatus(r) == ClientReportStatus.Unread);
        }

        public int GetTotalUnreadCount()
        {
            return Reports.Count(r => GetStatus(r) == ClientReportStatus.Unread);
        }

        /// <summary>
        /// The warning that announced the flight, unless it was canceled since.
        /// </summary>
        public WarningReport GetWarningReportByFlight(IFlightBasicInfo flight)
        {
            if (flight == null)
            {
                return null;
            }

            var canceled = Reports.OfType<WarningCanceledReport>()
                .Any(r => r.CanceledFlight != null && r.CanceledFlight.Id == flight.Id);
            if (canceled)
            {
                return null;
            }

            return Reports.OfType<WarningReport>().FirstOrDefault(r => r.Flight != null && r.Flight.Id == flight.Id);
        }

        public static ReportCategory GetCategory(Report report)
        {
            switch (report.Type)
            {
                case Report.ReportType.Battle:
                    return ReportCategory.Battle;
                case Report.ReportType.Espionage:
                case Report.ReportType.DefenderEspionage:
                    return ReportCategory.Espionage;
                case Report.ReportType.Transport:
                    return ReportCategory.Transport;
                case Report.ReportType.Warning:
                case Report.ReportType.WarningCanceled:
                    return ReportCategory.Warning;
                case Report.ReportType.CorporationLeaderChanged:
                case Report.ReportType.CorporationRequestRefused:
                case Report.ReportType.JoinedCorporation:
                case Report.ReportType.RemovedFromCorporation:
                    return ReportCategory.Corporation;
                case Report.ReportType.UserLeagueChanged:
                case Report.ReportType.CorporationLeagueChanged:
                    return ReportCategory.League;
                case Report.ReportType.DailyEventFinished:
                case Report.ReportType.MilestoneReached:
                    return ReportCategory.Event;
                default:
                    return ReportCategory.Other;
            }
        }

        private void AddReport(Report report)
        {
            if (Reports.Any(r => r.Id == report.Id))
            {
                return;
            }

            var index = Reports.FindIndex(r => r.TimeCreatedUTC < report.TimeCreatedUTC);
            Reports.Insert(index < 0 ? Reports.Count : index, report);
            LastNumber = Math.Max(LastNumber, report.Id);

            if (Reports.Count > MaxReports)
            {
                var removed = Reports.Skip(MaxReports).ToList();
                Reports.RemoveRange(MaxReports, Reports.Count - MaxReports);
                foreach (var old in removed)
                {
                    _statuses.Remove(old.Id);
                    _seenTimes.Remove(old.Id);
                }

                ReportsRemoved?.Invoke(removed);
            }

            OnReportApplied?.Invoke(report);
            if (GetStatus(report) == ClientReportStatus.Unread)
            {
                RaiseUnreadCounter(GetCategory(report));
            }
        }

        private void RaiseUnreadCounter(ReportCategory category)
        {
            UnreadCounterChanged?.Invoke(category, GetUnreadCount(category));
        }

        private void RaiseAllUnreadCounters()
        {
            foreach (ReportCategory category in Enum.GetValues(typeof(ReportCategory)))
            {
                RaiseUnreadCounter(category);
            }
        }
    }
}
