/*
 * Builds the history list items on each activation from every report in the category model whose
 * enemy matches the open report's enemy. Each item records whether it is the report being viewed,
 * and MaxContentIndex tells the list how many rows exist.
 */
using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;

namespace UI.NScreens {
    public class ReportHistoryListViewModel : ViewModelBase<ReportHistoryListParams> {
        public List<ReportHistoryItemParams> ItemsParams { get; private set; }
        /// <summary>
        /// Gives -1 for an empty list, which the list view reads as no rows.
        /// </summary>
        public int MaxContentIndex => ItemsParams.Count - 1;
        /// <summary>
        /// The null-conditional makes this false before the first activation has built the list.
        /// </summary>
        public bool HasReports => ItemsParams?.Count > 0;
        public ReportEntityId ReportEnemyId => ViewParams.ReportInfo.EnemyEntityId;

        protected override void OnActivated() {
            base.OnActivated();
            CreateItemParams();
        }

        private void CreateItemParams() {
            ItemsParams = new List<ReportHistoryItemParams>();
            
            var model = ViewParams.Model;
            for (var i = 0; i < model.Reports.Count; i++) {
                var report = model.Reports.Get(i);
                var enemyId = UI.Helpers.ReportHelper.GetEnemyId(report);
                // Reports against other enemies are skipped; model order is kept for the rest.
                if (enemyId != ReportEnemyId) continue;
                
                var isCurrent = report.Id == ViewParams.ReportInfo.ReportId;
                ItemsParams.Add(new ReportHistoryItemParams(report, isCurrent));
            }
        }
    }
}
