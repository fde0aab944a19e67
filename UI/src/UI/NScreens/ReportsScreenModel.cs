/*
 * Keeps three fixed category lists, Players, Npc and None, filled from the client's report store
 * and kept in step with it through the store's events. Init fills each category with the store's
 * reports whose GetTab matches it and then subscribes. The _initialized flag turns repeated Init
 * or Uninit calls into no-ops, so the handlers are never attached twice. A newly applied report is
 * inserted into exactly one category in creation-time order, while a removal is offered to every
 * category and matched there by id. Views fetch a category through GetReportsCategoryModel and
 * watch its Reports list and its ReportAdded event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Core.Utilities.ExtendedTypes;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Participants;
using UI.Helpers;
using UI.NScreens.NMessengerScreen.Model;

namespace UI.NScreens
{
    /// <summary>
    /// The reports of the client's report store split by what they are about: reports on players, reports on NPCs,
    /// and the rest (notices, category None). Between Init and Uninit it follows the store, adding new reports to their category and dropping removed
    /// ones.
    /// </summary>
    public class ReportsScreenModel
    {
        /// <summary>
        /// Filled once here and never changed afterwards, so a lookup fails only for
        /// ReportCategoryTab values other than these three.
        /// </summary>
        private readonly Dictionary<ReportCategoryTab, ReportsScreenCategoryModel> _categories = new Dictionary<ReportCategoryTab, ReportsScreenCategoryModel>
        {
            { ReportCategoryTab.Players, new ReportsScreenCategoryModel(ReportCategoryTab.Players) },
            { ReportCategoryTab.Npc, new ReportsScreenCategoryModel(ReportCategoryTab.Npc) },
            { ReportCategoryTab.None, new ReportsScreenCategoryModel(ReportCategoryTab.None) },
        };

        private bool _initialized;

        public void Init()
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;
            var store = GameClient.Instance.ReportStore;

            foreach (var category in _categories.Values)
            {
                // Each category runs its own filter over store.Reports, so the store is enumerated
                // once per category and each report lands only in the category GetTab names.
                category.Reset(store.Reports.Where(r => GetTab(r) == category.Tab));
            }

            // Subscribing comes after the fill. Uninit leaves the lists as they are, and the next
            // Init rebuilds them from scratch through Reset.
            store.OnReportApplied += OnReportApplied;
            store.ReportsRemoved += OnReportsRemoved;
        }

        public void Uninit()
        {
            if (!_initialized)
            {
                return;
            }

            _initialized = false;
            var store = GameClient.Instance.ReportStore;
            store.OnReportApplied -= OnReportApplied;
            store.ReportsRemoved -= OnReportsRemoved;
        }

        public ReportsScreenCategoryModel GetReportsCategoryModel(ReportCategoryTab tab)
        {
            ReportsScreenCategoryModel model;
            // Returns null for a tab that has no category.
            return _categories.TryGetValue(tab, out model) ? model : null;
        }

        /// <summary>
        /// Battle and espionage reports go to Players or Npc by who the other side is; other reports to None.
        /// </summary>
        public static ReportCategoryTab GetTab(Report report)
        {
            // This check comes before the battle and espionage checks, so this report type always
            // goes to Players.
            if (report is DefenderEspionageReport)
            {
                return ReportCategoryTab.Players;
            }

            var battle = report as BattleReport;
            // A battle with no defender, or a defender of any other type, falls through to the
            // espionage checks and then to None.
            if (battle != null && battle.Defender != null)
            {
                if (battle.Defender.Type == BattleReport.OpponentType.Player)
                {
                    return ReportCategoryTab.Players;
                }

                if (battle.Defender.Type == BattleReport.OpponentType.Npc)
                {
                    return ReportCategoryTab.Npc;
                }
            }

            var espionage = report as EspionageReport;
            if (espionage != null)
            {
                if (espionage.OpponentParticipant is UserParticipantInfo)
                {
                    return ReportCategoryTab.Players;
                }

                if (espionage.OpponentParticipant is NpcParticipantInfo)
                {
                    return ReportCategoryTab.Npc;
                }
            }

            return ReportCategoryTab.None;
        }

        private void OnReportApplied(Report report)
        {
            ReportsScreenCategoryModel category;
            // Null reports are ignored. GetTab only returns Players, Npc or None, which are all
            // keys here, so a non-null report always finds its category.
            if (report != null && _categories.TryGetValue(GetTab(report), out category))
            {
                category.Add(report);
            }
        }

        private void OnReportsRemoved(IList<Report> reports)
        {
            // Removals are not routed by GetTab. Every category receives the whole list and
            // ignores ids it does not hold.
            foreach (var category in _categories.Values)
            {
                category.Remove(reports);
            }
        }
    }

    /// <summary>
    /// The reports of one category, newest first.
    /// </summary>
    public class ReportsScreenCategoryModel
    {
        /// <summary>
        /// Raised only by Add, after the insert. Reset and Remove change Reports inside a
        /// transaction and do not raise this event.
        /// </summary>
        public event Action<Report> ReportAdded;

        public ReportsScreenCategoryModel(ReportCategoryTab tab)
        {
            Tab = tab;
        }

        public ReportCategoryTab Tab { get; private set; }

        public ExtendedList<Report> Reports { get; } = new ExtendedList<Report>();

        /// <summary>
        /// The other reports of this category about the same enemy as the given report.
        /// </summary>
        public List<Report> GetHistoryReports(Report report)
        {
            if (report == null)
            {
                return new List<Report>();
            }

            var enemyId = ReportHelper.GetEnemyId(report);
            // Keeps the list's order, so history comes newest first. The given report is excluded
            // by id even when it belongs to another category.
            return Reports.Where(r => r.Id != report.Id && ReportHelper.GetEnemyId(r) == enemyId).ToList();
        }

        internal void Reset(IEnumerable<Report> reports)
        {
            Reports.StartTransaction();
            Reports.Clear();
            // Sorted newest first by TimeCreatedUTC, which is the order Add relies on when it
            // inserts.
            Reports.AddRange(reports.OrderByDescending(r => r.TimeCreatedUTC));
            Reports.CommitTransaction();
        }

        internal void Add(Report report)
        {
            // Duplicates are dropped by id, so a report the store applies again after Reset
            // already loaded it leaves the list unchanged and raises no ReportAdded.
            if (Reports.Any(r => r.Id == report.Id))
            {
                return;
            }

            // Finds the first report strictly older than the new one and inserts before it; if
            // there is none, the report goes last. Example: times 30, 20, 10 and a new 20 give
            // index 2, so the new report follows the existing 20.
            var index = Reports.ToList().FindIndex(r => r.TimeCreatedUTC < report.TimeCreatedUTC);
            Reports.Insert(index < 0 ? Reports.Count : index, report);
            ReportAdded?.Invoke(report);
        }

        internal void Remove(IList<Report> reports)
        {
            if (reports == null || reports.Count == 0)
            {
                return;
            }

            // Matching by id rather than by reference, so a different instance of the same report
            // is still removed.
            var ids = new HashSet<int>(reports.Select(r => r.Id));
            var gone = Reports.Where(r => ids.Contains(r.Id)).ToList();
            // Nothing from this category was removed, so the method returns without opening a
            // transaction.
            if (gone.Count == 0)
            {
                return;
            }

            Reports.StartTransaction();
            foreach (var report in gone)
            {
                Reports.Remove(report);
            }

            Reports.CommitTransaction();
        }
    }
}
