/*
 * Read-only bundle passed to report sub-views: the report being shown plus its category model,
 * which ReportViewModel uses to find related reports.
 */
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NMessengerScreen.Model;

namespace UI.NScreens
{
    public class ReportViewParams : ViewParamsBase
    {
        public ReportViewInfo ReportInfo { get;  }
        public ReportsScreenCategoryModel Model{ get; }

        public ReportViewParams(ReportViewInfo reportInfo, ReportsScreenCategoryModel model)
        {
            ReportInfo = reportInfo;
            Model = model;
        }
    }
}
