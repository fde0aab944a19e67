/*
 * Shows one numbered cell of the warp beacon list. It maps the cell view model's premium and
 * unlock flags to a main view state on a ViewStateController and writes the cell number label.
 * Each refresh, whether from activation or from a view-model change, reruns both steps, and the
 * waypoint's transform is exposed as ContentTrasform.
 */
using System;
using Core.Utilities.Extensions;
using UnityEngine;
using Ease = DG.Tweening.Ease;
using Object = System.Object;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Labels;
using QUATELOR.Common.BaseMVVM;
using Nordanor.VSM;
using UI.NScreens.NWarpComplexScreen.ViewModels;
using static VSM_TwcWarpBeaconListItemCell;

namespace UI.NScreens.NWarpComplexScreen.Views
{
    public class WarpBeaconCellView : ViewBase<WarpBeaconCellViewModel, WarpBeaconCellViewParams>
    {
        #region Serialized Fields

        [SerializeField] private MerryGoRoundWaypointWidget _waypoint;

        [SerializeField] private NLabel _labelCellNumber;
        [SerializeField] private ViewStateController _cellViewStateController;
        [SerializeField] private UIWidget _widgetAlpha;

        [SerializeField] private float _switchViewStateTime = 0.6f;
        [SerializeField] private Ease _switchViewStateEase = Ease.OutQuint;

        #endregion

        #region Private Fields

        /// <summary>
        /// Last main state chosen by SetupMainViewState; it stays Normal until the first refresh.
        /// </summary>
        private VSM_TwcWarpBeaconListItemCellMainState _cellMainViewState = VSM_TwcWarpBeaconListItemCellMainState.Normal;

        #endregion

        public Transform ContentTrasform => _waypoint.transform;

        public int FlightId => ViewModel.Contents.FlightId;
        
        public Transform ViewTrasform => transform;
        public GameObject GameObject => gameObject;

        public UIWidget WidgetAlpha => _widgetAlpha;

        #region Public Functions

        /// <summary>
        /// Activation passes true so the state snaps into place; view-model changes use the default
        /// false and animate over _switchViewStateTime.
        /// </summary>
        public void Refresh(bool immediately = false)
        {
            SetupMainViewState(immediately);
            SetupData();
        }
        
        #endregion

        #region VM Events

        protected override void OnActivated(bool instantly)
        {
            Refresh(true);
        }
        
        protected override void Subscribe()
        {
            base.Subscribe();
            ViewModel.OnChanged += Changed;
        }
        
        protected override void Unsubscribe()
        {
            ViewModel.OnChanged -= Changed;
        }
        
        private void SetupMainViewState(bool immediately)
        {
            bool premium = ViewModel.IsPremium;
            bool unlocked = ViewModel.IsUnlocked;

            // Premium cells split by unlock into PremiumUnlocked or PremiumLocked; any non-premium
            // cell is Normal.
            if (premium)
            {
                _cellMainViewState = unlocked ? VSM_TwcWarpBeaconListItemCellMainState.PremiumUnlocked : VSM_TwcWarpBeaconListItemCellMainState.PremiumLocked;
            }
            else
            {
                _cellMainViewState = VSM_TwcWarpBeaconListItemCellMainState.Normal;
            }
            
            _cellViewStateController.SwitchIntoState(VSM_TwcWarpBeaconListItemCell.Managers.VSM_TwcWarpBeaconListItemCellMainState.ToString(), _cellMainViewState.ToString(),
                immediately ? 0 : _switchViewStateTime, immediately ? Ease.Flash : _switchViewStateEase);
            
            // The Instant manager takes the same state with zero duration, so elements bound to it
            // change at once.
            _cellViewStateController.SwitchIntoState(VSM_TwcWarpBeaconListItemCell.Managers.VSM_TwcWarpBeaconListItemCellMainStateInstant.ToString(), _cellMainViewState.ToString(),
                0, Ease.Flash);
        }

        private void SetupData()
        {
            // Index is zero-based and padded to at least two digits: Index 0 gives #01, Index 11
            // gives #12, and Index 99 gives #100, since the format only sets a minimum width.
            _labelCellNumber.text = "#" + (ViewModel.Index + 1).ToString("00");
        }
        
        private void Changed()
        {
            Refresh();
        }

        #endregion
    }
}
