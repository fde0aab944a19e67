using System.Linq;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NMessengerScreen.Model;

namespace UI.NScreens
{
    /// <summary>
    /// Keeps the reports split into categories while the reports screen is shown and gives the list of the chosen
    /// tab: players, pirates (NPCs) or notifications (everything else).
    /// </summary>
    public class ReportsScreenViewModel : ViewModelBase<ReportsScreenParameters>
    {
        private ReportsScreenModel _reportsModel;

        public ReportsListMode Mode { get; private set; }

        public ReportsScreenCategoryModel CurrentCategory => _reportsModel?.GetReportsCategoryModel(GetTab(Mode));

        public void SetMode(ReportsListMode mode)
        {
            Mode = mode;
            if (ViewParams != null)
            {
                ViewParams.Mode = mode;
            }
        }

        /// <summary>
        /// Every report of the shown tab is read; the unread badges follow the report store.
        /// </summary>
        public void ReadAll()
        {
            var category = CurrentCategory;
            if (category == null)
            {
                return;
            }

            foreach (var report in category.Reports.ToList())
            {
                GameClient.Instance.ReportStore.MarkAsRead(report, SA.Shared.Client.ClientReportStatus.Read);
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            _reportsModel = new ReportsScreenModel();
            _reportsModel.Init();
            Mode = ViewParams != null ? ViewParams.Mode : ReportsListMode.Players;
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            if (_reportsModel != null)
            {
                _reportsModel.Uninit();
                _reportsModel = null;
            }
        }

        private static ReportCategoryTab GetTab(ReportsListMode mode)
        {
            switch (mode)
            {
                case ReportsListMode.Players:
                    return ReportCategoryTab.Players;
                case ReportsListMode.Pirates:
                    return ReportCategoryTab.Npc;
                default:
                    return ReportCategoryTab.None;
            }
        }
    }
}
