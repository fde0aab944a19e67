/*
 * Menu panel that shows a red badge with the user's total unread report count. While enabled it
 * listens to the report store's unread counter. RefreshPanel also updates the badge on demand when
 * the panel's own object is active.
 */
using Client.Wrappers;
using UI.NScreens;
namespace UI.NWidgets.NMisc
{
    public class NMenuPanel : RefreshablePanel
    {
        #region Variables
        
        public UnityEngine.GameObject QuestButtonRedNotifGo;
        public UnityEngine.GameObject ReportsButtonRedNotifGo;

        public UILabel QuestButtonRedLabel;
        public UILabel ReportsButtonRedLabel;

        private static ClientReportStore ReportStore
            { get { return GameClient.Instance.ReportStore; } }
        #endregion
        
       #region  Unity lifecycle


        void Awake()
        {
            // Only logs, and the panel keeps running with the label missing.
            if (QuestButtonRedLabel == null || ReportsButtonRedLabel == null)
            {
                UnityEngine.Debug.LogError(
                    "NMenuPanel.cs error: one of UILabels is not specified in Editor");
            }
        }

        void OnEnable()
        {
            // With no store present, no listener is added.
            var reportStore = ReportStore;
            if (reportStore != null)
                reportStore.UnreadCounterChanged += OnUnreadReportsChangedHandler;
        }

        void OnDisable()
        {
            var reportStore = ReportStore;
            if (reportStore != null)
                reportStore.UnreadCounterChanged -= OnUnreadReportsChangedHandler;
        }
        

        void OnUnreadReportsChangedHandler(ClientReportStore.ReportCategory reportType, int count)
        {
            // The category and per-category count are ignored; the badge always shows the total
            // across categories, re-read from the store.
            UpdateReportsNotifier(ReportStore.GetTotalUnreadCount());
        }

        #endregion

        #region RefreshablePanel

        public override void RefreshPanel()
        {
            // activeSelf checks only this object's own flag, not whether a parent is inactive.
            if (!this.gameObject.activeSelf)
                return;

            UpdateQuestNotifier();
            UpdateReportsNotifier(ReportStore.GetTotalUnreadCount());
        }

        #endregion

        #region Quest

        void UpdateQuestNotifier()
        {
        }

        #endregion

        #region Report block
		
        void UpdateReportsNotifier(int unreadReportsCount)
        {
            // The label text is written even for zero, but the badge object is hidden whenever the
            // count is 0 or below, so that text is not seen.
            ReportsButtonRedLabel.text = unreadReportsCount.ToString();
            if (unreadReportsCount <= 0)
                ReportsButtonRedNotifGo.SetActive(false);
            else
                ReportsButtonRedNotifGo.SetActive(true);
        }

        #endregion
    }
}
