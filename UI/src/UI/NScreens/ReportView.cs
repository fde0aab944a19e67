/*
 * Top-level view for one report's body: it decides which sections to show and lays them out.
 * OnActivated reads the view model's Show flags, toggles each section's objects, and runs Setup
 * only on the visible sections. It then applies the history height and repositions the table.
 * Reposition, GetContentHeight and HideFx are public hooks for the owner to relayout, measure the
 * content and stop boost effects.
 */
using System.Collections.Generic;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens
{
    public class ReportView : ViewExtended<ReportViewModel, ReportContentParams>
    {
        [SerializeField] private ReportTitle _title                   = null;
        [SerializeField] private ReportResourcesView _battleResources    = null;
        [SerializeField] private ReportResourcesView _espionageResources = null;
        [SerializeField] private ReportPowerView _power               = null;
        [SerializeField] private ReportFleetsView _fleets               = null;
        [SerializeField] private ReportTechnologiesView _technologies       = null;
        [SerializeField] private ReportHistoryView _history             = null;
        [SerializeField] private UITable _table                     = null;
        [SerializeField] private NScrollView _scrollView            = null;
        [SerializeField] private ReportViewVisualController _visualController = null;
        
        /// <summary>
        /// Object groups for each section that are shown or hidden together, separate from the
        /// section views that get Setup calls.
        /// </summary>
        [SerializeField] private List<GameObject> _powerContent             = null;
        [SerializeField] private List<GameObject> _fleetsContent             = null;
        [SerializeField] private List<GameObject> _technologiesContent             = null;

        public void HideFx()
        {
            _visualController.HideFx();
        }

        /// <summary>
        /// Measures the table's widget bounds in this view's local space and rounds the vertical
        /// size, so for example 412.6 becomes 413.
        /// </summary>
        public int GetContentHeight()
        {
            var boundsOfContent = QUATELORMathHelper.CalculateRelativeWidgetBounds(transform, _table.transform, false, true, true, false);
            int height = Mathf.RoundToInt(boundsOfContent.size.y);
            return height;
        }

        /// <summary>
        /// The table is laid out first so the scroll view's refresh sees the new content size.
        /// </summary>
        public void Reposition()
        {
            _table.Reposition();
            _scrollView.OnContentRefreshed();
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            // The visual controller's anchors and spacer are set first, before any section fills
            // its content.
            _visualController.Setup(ViewParams.ReportInfo.IsEspionageReport);

            _title.Setup(ViewParams);
            
            // Sections are toggled before Setup so that hidden sections are never filled.
            _battleResources.gameObject.SetActive(ViewModel.ShowBattleResources);
            _espionageResources.gameObject.SetActive(ViewModel.ShowEspionageResources);

            _powerContent.ForEach(go => go.SetActive(ViewModel.ShowPower));
            _fleetsContent.ForEach(go => go.SetActive(ViewModel.ShowFleets));
            _technologiesContent.ForEach(go => go.SetActive(ViewModel.ShowTechnologies));
                
            _history.gameObject.SetActive(ViewModel.ShowHistory);
            
            if (ViewModel.ShowBattleResources)
            {
                _battleResources.Setup(ViewParams);
            }
            
            if (ViewModel.ShowEspionageResources)
            {
                _espionageResources.Setup(ViewParams);
            }
            
            if (ViewModel.ShowPower)
            {
                _power.Setup(ViewParams);
            }
            
            if (ViewModel.ShowFleets)
            {
                _fleets.Setup(ViewParams);
            }
            
            if (ViewModel.ShowTechnologies)
            {
                _technologies.Setup(ViewParams);
            }
            
            if (ViewModel.ShowHistory)
            {
                _history.Setup(ViewParams);
            }
            
            // The history list height is applied even when the history section is hidden.
            _history.SetListHeight(ViewParams.HistoryHeight);
            
            // The final reposition stacks the sections after they have been filled and resized.
            _table.Reposition();
        }
    }
}
