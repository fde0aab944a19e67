/*
 * Report view parameters plus a HistoryHeight integer fixed at construction; everything else comes
 * from the base ReportViewParams.
 */
using UI.NScreens.NMessengerScreen.Model;

namespace UI.NScreens {
    public class ReportContentParams : ReportViewParams {
        public ReportContentParams(ReportViewInfo reportInfo, ReportsScreenCategoryModel model, int historyHeight) : base(reportInfo, model) {
            HistoryHeight = historyHeight;
        }
        
        public int HistoryHeight { get; }
    }
}
