using UI.NScreens.NMessengerScreen.Model;

namespace UI.NScreens {
    /// <summary>
    /// Parameters for the history list; ReportHeight becomes the list's top padding.
    /// </summary>
    public class ReportHistoryListParams : ReportViewParams {
        public ReportHistoryListParams(ReportViewInfo reportInfo, ReportsScreenCategoryModel model, int reportHeight) : base(reportInfo, model) {
            ReportHeight = reportHeight;
        }
        
        public int ReportHeight { get; }
    }
}
