/*
 * Runs the repair workshop screen by mirroring a RepairWorkshopViewModel onto a capacity bar, a
 * ship scroller, a group selector, a single-type slider selector and the repair starter and
 * repair-process widgets. Subscribe wires widget and view-model events to handlers, and
 * Unsubscribe removes the same set. Handlers push user choices into the view model and then either
 * update widgets directly or rely on OnModelChanged, which reaches RefreshContent through Refresh.
 * ViewModel.SelectedShipType is the shared switch: a non-empty type id opens the single selector,
 * while null or empty closes it. TrySwitchState then picks the visual states, and
 * SetWorkshopScrollViewState resizes the scroll view without letting its content jump.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using UI.NScreens.NWarpComplexScreen.ViewModels;
using UI.NScreens.NWarpComplexScreen.Widgets;
using UI.NScreens.ShipyardScreen.Tooltips;
using UI.NWidgets;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.Views {
    using Assets.Scripts.UI.Helpers;
    using Core;
    using Core.Utilities.Extensions;
    using Core.Utilities.Other;
    using Helpers;

	/// <summary>
	/// The view reads all of its figures from ViewModel and keeps no copy of selection or counts
	/// beyond the scroll-layout flag below.
	/// </summary>
	public sealed class RepairWorkshopView : ViewBase<RepairWorkshopViewModel, RepairWorkshopViewParams> {

        #region Fields (Inspector).
        [SerializeField]
        private NProgressBar                                _capacityBar;
        [SerializeField]
        private NWidgetPowerVolumeSlashed                   _valueSlashValue;
        [SerializeField]
        private UIButton                                    _buttonCapacityInfo;

        [SerializeField]
        private AnimatedAnchors                             _animatedAnchorsScrollViewWidget;
        [SerializeField]
        private NScrollView                                 _scrollView;
        [SerializeField]
        private UIPanel                                     _panelScrollView;
        [SerializeField]
        private UIWidget                                    _widgetScrollViewContainer;
        [SerializeField]
        private UIWidget                                    _widgetShipsScrollDragArea;
        [SerializeField]
        private Transform                                   _transformScrollViewContent;
        [SerializeField]
        private Transform                                   _centeringWidget;

        [SerializeField]
        private WidgetShipItemsScroller                     _widgetShipsScroller;
        [SerializeField]
        private NUnitsSelectionWidget                       _widgetShipsSelector;
        [SerializeField]
        private WidgetShipsSliderSelectorSingle             _widgetShipsSelectorSingle;

        [SerializeField]
        private ViewStateControllerRepairActions            _repairActionStatesController;
        [SerializeField]
        private ViewStateControllerWorkshopShipsSelectors   _shipsSelectorsStatesController;
        [SerializeField]
        private ViewStateControllerWorkshopContent          _repairWorkshopContentStatesController;
        [SerializeField]
        private ViewStateControllerWorkshopScrollView       _workshopScrollViewStatesController;

        [SerializeField]
        private WidgetRepairStarter                         _widgetRepairStarter;
        [SerializeField]
        private WidgetRepairProcessController               _widgetRepairProcessController;

        [SerializeField]
        private UIButton                                    _buttonCurrentRepair;

        [SerializeField]
        private GameObject                                  _widgetRepairWorkshopEmpty;
        [SerializeField]
        private UIButton                                    _buttonScrollDragEmptyArea;

        [SerializeField]
        private TooltipVisibilityController                 _tooltipController;
        [SerializeField]
        private GameObject                                  _tooltipContentPrefab;
        #endregion

        #region Fields (Private).
        /// <summary>
        /// Records which scroll-view size state was last applied. SetWorkshopScrollViewState
        /// returns early when the request matches it, so its initial false means the default layout
        /// is assumed until the single-selector layout is first requested.
        /// </summary>
        private bool                                        _isScrollWithSingleSelector;
        private Coroutine                                   _cachedUpdateCoroutine;
        #endregion
		
        #region Fields (Constant).
        /// <summary>
        /// Width given to every tooltip label created in OnTooltipShow.
        /// </summary>
        private int _tooltipWidth = 250;
        #endregion

        #region Overrides and Interface Implementaions
        /// <summary>
        /// Handler for ViewModel.OnModelChanged. It refreshes with instant left false, so state
        /// changes animate over 0.5 seconds.
        /// </summary>
        public void Refresh() {
            RefreshContent();
        }

        /// <summary>
        /// Called when the empty-area catch button is clicked, so a click outside the ships closes
        /// the single-type slider panel.
        /// </summary>
        public void OnClickCatcherTriggered() {
            _widgetShipsSelectorSingle.ClosePanel();
        }
        #endregion


        #region Events Subscribtions
        /// <summary>
        /// Registers the repair progress bar pivot as the target for Repair event points. Applied
        /// later plays its trail effect at the same pivot. The capacity display starts at 0.0 with
        /// comma formatting until UpdateCapacity fills in real values.
        /// </summary>
        protected override void OnInitialized() {
            _widgetShipsSelectorSingle.Init();
            
            _valueSlashValue.SetPostfix(NLocaleSystem.GetString("common_volume_metrics"));
            _valueSlashValue.SetupDoubleValue(0.0, ValueFormatHelper.GetFormatHandlerDouble(NFormatHelperEnums.ValueFormatDouble.DivideWithCommas), null, null);
            QUATELORSystem.Instance.AddNewEventPointInterest(new EventPointInterestHelper
            {
                EventType = SA.Shared.Logic.Parameters.EventType.Repair,
                Target    = _widgetRepairProcessController.GetProgressBarPivot()
            });
        }

        /// <summary>
        /// Each += here has a matching -= in Unsubscribe. The button handlers use AddIfNotPresent,
        /// but the plain C# events do not guard against duplicates, so calling Subscribe twice
        /// without Unsubscribe would run those handlers twice.
        /// </summary>
        protected override void Subscribe() {
            _tooltipController.ShowTooltip     += OnTooltipShow;
            _tooltipController.HideTooltip     += OnHideTooltip;
            
            ViewModel.OnModelChanged           += Refresh;
            ViewModel.OnShipsSelectionChanged  += ShipsSelectionChanged;
            ViewModel.OnApplied                += Applied;

            _buttonScrollDragEmptyArea.onClick.AddIfNotPresent(OnClickCatcherTriggered);
            
            _widgetRepairStarter.OnRepairAction        += RepairStarted;
            _widgetRepairStarter.OnInstantRepairAction += InstantRepaired;
            
            _widgetRepairProcessController.OnInstantBoostAction += InstantRepairProcessFinished;

            _widgetShipsScroller.OnShipSelectedAction += ShipSelected;
            _widgetShipsSelector.OnSelectionChanged   += SelectorSelectionChanged;
            
            _widgetShipsSelectorSingle.OnValueChanged   += SelectorSingleSelectionChanged;
            _widgetShipsSelectorSingle.OnWantsToHide    += SelectorSingleWantsToHide;

            _buttonCurrentRepair.onClick.AddIfNotPresent(CurrentRepairButtonPressed);
        }

        /// <summary>
        /// Removes exactly the handlers added in Subscribe, in the same grouping.
        /// </summary>
        protected override void Unsubscribe() {
            _tooltipController.ShowTooltip     -= OnTooltipShow;
            _tooltipController.HideTooltip     -= OnHideTooltip;
            
            ViewModel.OnModelChanged           -= Refresh;
            ViewModel.OnShipsSelectionChanged  -= ShipsSelectionChanged;
            ViewModel.OnApplied                -= Applied;

            _buttonScrollDragEmptyArea.onClick.RemoveIfPresent(OnClickCatcherTriggered);
            
            _widgetRepairStarter.OnRepairAction        -= RepairStarted;
            _widgetRepairStarter.OnInstantRepairAction -= InstantRepaired;
            
            _widgetRepairProcessController.OnInstantBoostAction -= InstantRepairProcessFinished;

            _widgetShipsScroller.OnShipSelectedAction -= ShipSelected;
            _widgetShipsSelector.OnSelectionChanged   -= SelectorSelectionChanged;

            _widgetShipsSelectorSingle.OnValueChanged   -= SelectorSingleSelectionChanged;
            _widgetShipsSelectorSingle.OnWantsToHide    -= SelectorSingleWantsToHide;

            _buttonCurrentRepair.onClick.RemoveIfPresent(CurrentRepairButtonPressed);
        }

        protected override void OnDeinitialized() { }

        /// <summary>
        /// Clears the selected type before the instant refresh so that TrySwitchState does not open
        /// the single selector. When InvalidateStateOnOpen is set, the group selector is filled
        /// here and again inside UpdateShipsList. SelectorSingleWantsToHide then re-syncs the group
        /// selector, sets the type to an empty string, deselects the scroller and re-runs state
        /// selection.
        /// </summary>
        protected override void OnActivated(bool instantly) {
            gameObject.SetActive(true);
            ViewModel.SetSelectedShipType(null);
            if(ViewModel.ViewParams.InvalidateStateOnOpen) {
                _widgetShipsSelector.Setup(ViewModel.UnitsToRepair, ViewModel.UnitsSelected);
            }
            RefreshContent(true);
            SelectorSingleWantsToHide();
        }

        /// <summary>
        /// Only hides the GameObject. The selected type and selections stay as they were until
        /// OnActivated resets the type on the next opening.
        /// </summary>
        protected override void OnDeactivated(bool instantly) {
            gameObject.SetActive(false);
        }
        #endregion

        #region Callbacks
        /// <summary>
        /// Opens the current-repair screen only while an active repair progress exists, and does
        /// nothing otherwise.
        /// </summary>
        private void CurrentRepairButtonPressed() {
            if (ViewModel.ActiveRepairProgress == null) return;

            ShowUIScreen.ShowCurrentRepairScreen(ViewModel.ActiveRepairProgress);
        }

        private void OnButtonCapacityInfoClick() {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Capacity comes first, and the ship list is rebuilt before selection figures are applied
        /// to it. TrySwitchState runs last so it sees the updated model state. The list and the
        /// selection always update immediately, and only the state transitions honour instant.
        /// </summary>
        private void RefreshContent(bool instant = false) {
            UpdateCapacity();
            UpdateShipsList(true);
            ShipsSelectionChanged(true);
            UpdateRepairTimeline();
            TrySwitchState(instant);
        }

        /// <summary>
        /// When BeginRepair reports failure, the selection is left untouched. On success the
        /// selected type is cleared to an empty string, so the next TrySwitchState does not choose
        /// the single-selector states.
        /// </summary>
        private void RepairStarted() {
            if(!ViewModel.BeginRepair()) return;
            ViewModel.SetSelectedShipType(string.Empty);
        }

        /// <summary>
        /// Compares the instant repair cost with the premium total. If the cost is 50 and the total
        /// is 50, the repair proceeds, but a total of 49 opens the promo screen and leaves the
        /// selection unchanged. The scroller is deselected and the type cleared before
        /// InstantRepair runs.
        /// </summary>
        private void InstantRepaired() {
            if(ViewModel.InstantRepairCost > ViewModel.User.PremiumModule.Total) {
                ShowUIScreen.ShowPromoActionsScreen();
                return;
            }
            _widgetShipsScroller.Deselect();
            ViewModel.SetSelectedShipType(string.Empty);
            ViewModel.InstantRepair();
        }

        /// <summary>
        /// Uses the same affordability check as InstantRepaired, but with InstantBoostCost, and
        /// finishes the ongoing repair through InstantBoost.
        /// </summary>
        private void InstantRepairProcessFinished() {
            if(ViewModel.InstantBoostCost > ViewModel.User.PremiumModule.Total) {
                ShowUIScreen.ShowPromoActionsScreen();
                return;
            }
            ViewModel.SetSelectedShipType(string.Empty);
            ViewModel.InstantBoost();
        }

        /// <summary>
        /// When no repair is running the timeline is not touched, so it keeps whatever it last
        /// showed.
        /// </summary>
        private void UpdateRepairTimeline() {
            if(!ViewModel.RepairInProgress) return;

            _widgetRepairProcessController.SetTimeline(ViewModel.ActiveRepairProgress);
        }

        /// <summary>
        /// When InvalidateStateOnOpen is set, the group selector is reset from the view model's
        /// current units and selection. The scroller always receives UnitsToRepair.
        /// </summary>
        private void UpdateShipsList(bool immediately = false) {
            if(ViewModel.ViewParams.InvalidateStateOnOpen) {
                _widgetShipsSelector.Setup(ViewModel.UnitsToRepair, ViewModel.UnitsSelected);
            }
            _widgetShipsScroller.UpdateItemList(ViewModel.UnitsToRepair, immediately);
        }

        /// <summary>
        /// Each call instantiates a new label from the prefab, gives it the localized
        /// occupied-space text and the fixed width, and shows it to the left of the tooltip
        /// controller's object.
        /// </summary>
        private void OnTooltipShow() {
            UILabel tooltipContent = Core.Utilities.GameObject.GameObjectUtilities.Instantiate(_tooltipContentPrefab).GetComponent<UILabel>();

            tooltipContent.text  = NLocaleSystem.GetString("repairworkshop_occupied_space_tooltip");
            tooltipContent.width = _tooltipWidth;
            StandaloneWidgetHelper.ShowTooltip(tooltipContent.gameObject, _tooltipController.gameObject, TooltipContainer.TooltipPosition.Left, true);
        }

        private void OnHideTooltip() {
            StandaloneWidgetHelper.HideTooltip();
        }
        #endregion
        
        #region Widget Callbacks
        /// <summary>
        /// Parameterless form that matches the OnShipsSelectionChanged event and animates the
        /// updates.
        /// </summary>
        private void ShipsSelectionChanged() {
            ShipsSelectionChanged(false);
        }

        /// <summary>
        /// Pushes the view model's totals for the current selection into the scroller, the starter
        /// and the process controller. CurrentVolume is cast to int, so a fractional volume such as
        /// 12.7 is shown as 12. RepairResourcesCost feeds both the event-points and the resources
        /// displays, and repair time is set without animation.
        /// </summary>
        private void ShipsSelectionChanged(bool instantly) {
            _widgetShipsScroller.UpdateItemsSelection(ViewModel.UnitsSelected, ViewModel.UnitsToRepair, instantly);
            _widgetRepairStarter.UpdateVolume((int)ViewModel.CurrentVolume, instantly);
            _widgetRepairStarter.UpdatePower(ViewModel.CurrentPower, instantly);
            _widgetRepairStarter.UpdateEventPoints(ViewModel.RepairResourcesCost, instantly);
            _widgetRepairStarter.UpdateResources(ViewModel.RepairResourcesCost, instantly);
            _widgetRepairStarter.UpdateRepairTime(ViewModel.RepairTime);
            _widgetRepairStarter.UpdateInstantRepairCost(ViewModel.InstantRepairCost, instantly);
            _widgetRepairProcessController.UpdateInstantBoostRepairCost(ViewModel.GetInstantBoostCost, instantly);
        }

        /// <summary>
        /// The bar value is CurrentCapacity divided by MaxCapacity, cast to float. The same two
        /// values are shown as a capacity/maximum pair using the comma-dividing format.
        /// </summary>
        private void UpdateCapacity() {
            var capacity    = ViewModel.CurrentCapacity;
            var maxCapacity = ViewModel.MaxCapacity;
            var percent     = capacity / maxCapacity;
            _capacityBar.value = (float) percent;
            _valueSlashValue.SetupDoubleValues(capacity, maxCapacity, ValueFormatHelper.GetFormatHandlerDouble(NFormatHelperEnums.ValueFormatDouble.DivideWithCommas));
        }

        /// <summary>
        /// The group selector hands over its whole new selection list, which replaces the view
        /// model's selection.
        /// </summary>
        private void SelectorSelectionChanged(List<SA.Shared.Logic.Storable.UserLogic.UnitInfo> newSelection) {
            ViewModel.SetUnitsSelection(newSelection);
        }

        /// <summary>
        /// Slider changes set the count for a single type and notify the view model. The single
        /// selector's figures for that type are then refreshed with instantly set to false, so
        /// slider drags animate, whereas ShipSelected fills them with true when the panel opens.
        /// </summary>
        private void SelectorSingleSelectionChanged(string typeId, int countSelected) {
            ViewModel.SetUnitSelection(typeId, countSelected);
            ViewModel.UnitSelectionChanged();
            
            _widgetShipsSelectorSingle.UpdateVolume(ViewModel.GetSelectedVolumeByShipType(typeId), false);
            _widgetShipsSelectorSingle.UpdatePower(ViewModel.GetSelectedPowerByShipType(typeId), false);
            _widgetShipsSelectorSingle.UpdateEventPoints(ViewModel.GetRepairResourcesCostByShipType(typeId), false);
            _widgetShipsSelectorSingle.UpdateResources(ViewModel.GetRepairResourcesCostByShipType(typeId), false);
        }

        /// <summary>
        /// Re-syncs the group selector with the view model first, so counts chosen on the slider
        /// appear there. The type is then cleared to an empty string, the scroller deselected and
        /// the states re-picked.
        /// </summary>
        private void SelectorSingleWantsToHide() {
            _widgetShipsSelector.Setup(ViewModel.UnitsToRepair, ViewModel.UnitsSelected);
            ViewModel.SetSelectedShipType(string.Empty);
            _widgetShipsScroller.Deselect();
            TrySwitchState();
        }

        /// <summary>
        /// Acts as a toggle. Tapping the already selected non-empty type closes the single
        /// selector, and the type ends as an empty string because SelectorSingleWantsToHide
        /// overwrites the null. Otherwise the slider spans 0 to the total count of that type and
        /// starts at the count already selected.
        /// </summary>
        private void ShipSelected(string typeId, UIWidget widget) {
            if(!string.IsNullOrEmpty(ViewModel.SelectedShipType) && ViewModel.SelectedShipType == typeId) {
                ViewModel.SetSelectedShipType(null);
                SelectorSingleWantsToHide();
                return;
            }
            ViewModel.SetSelectedShipType(typeId);
            var unitInfo   = ViewModel.GetSelectedUnitInfo(typeId);
            var totalCount = ViewModel.GetTotalUnitCount(typeId);

            _widgetShipsSelectorSingle.SetShip(unitInfo, totalCount);
            _widgetShipsSelectorSingle.SetupSlider(unitInfo.Count, 0, totalCount);
            _widgetShipsSelectorSingle.UpdateVolume(ViewModel.GetSelectedVolumeByShipType(typeId), true);
            _widgetShipsSelectorSingle.UpdatePower(ViewModel.GetSelectedPowerByShipType(typeId), true);
            _widgetShipsSelectorSingle.UpdateEventPoints(ViewModel.GetRepairResourcesCostByShipType(typeId), true);
            _widgetShipsSelectorSingle.UpdateResources(ViewModel.GetRepairResourcesCostByShipType(typeId), true);
            
            // TrySwitchState runs before centering, so _isScrollWithSingleSelector already
            // reflects the new layout when it is tested below. Centering also requires a live,
            // active widget.
            TrySwitchState();
            if(_isScrollWithSingleSelector && widget != null && widget.isActiveAndEnabled) {
                _scrollView.CenterOnWidget(widget, false, Vector2.zero);
            }
        }
        #endregion
        
        #region StateControl
        /// <summary>
        /// Transitions last 0.5 seconds, or 0 when instant is set. While a repair runs, the method
        /// returns early: the actions block always shows the repair process, the selector block
        /// shows the single selector, empty or busy, and the content block shows empty or ready.
        /// Otherwise the empty-workshop states are applied first and are not returned from, so a
        /// selected type or ReadyToRepair can then override the action and selector states. If none
        /// of IsEmpty, a selected type or ReadyToRepair holds, no state is switched at all.
        /// </summary>
        private void TrySwitchState(bool instant = false) {
            var duration = instant ? 0f : 0.5f;
            if(ViewModel.RepairInProgress) {
                if(!string.IsNullOrEmpty(ViewModel.SelectedShipType)) {
                    _shipsSelectorsStatesController.SwitchIntoState(VSM_ContainerContentShipsSelectorsBlock.Managers.VSM_ContainerContentShipsSelectorsManager.ToString(), VSM_ContainerContentShipsSelectorsBlock.VSM_ContainerContentShipsSelectorsManager.StateSingleSelector.ToString(), duration, Ease.OutExpo);
                    SetWorkshopScrollViewState(true, instant);
                } else {
                    _shipsSelectorsStatesController.SwitchIntoState(VSM_ContainerContentShipsSelectorsBlock.Managers.VSM_ContainerContentShipsSelectorsManager.ToString(), ViewModel.IsEmpty ? VSM_ContainerContentShipsSelectorsBlock.VSM_ContainerContentShipsSelectorsManager.StateEmpty.ToString() : VSM_ContainerContentShipsSelectorsBlock.VSM_ContainerContentShipsSelectorsManager.StateBusy.ToString(), duration, Ease.OutExpo);
                    SetWorkshopScrollViewState(false, instant);
                }
                _repairActionStatesController.SwitchIntoState(VSM_ContainerRepairActions.Managers.VSM_WorkshopRepairActionsManager.ToString(), VSM_ContainerRepairActions.VSM_WorkshopRepairActionsManager.StateRepairProcess.ToString(), duration, Ease.InOutSine);
                _repairWorkshopContentStatesController.SwitchIntoState(VSM_RepairWorkshopContent.Managers.VSM_RepairWorkshopManager.ToString(), ViewModel.IsEmpty ? VSM_RepairWorkshopContent.VSM_RepairWorkshopManager.StateWorkshopEmpty.ToString() : VSM_RepairWorkshopContent.VSM_RepairWorkshopManager.StateWorkshopReadyToRepair.ToString(), duration, Ease.InOutSine);
                return;
            }
            if(ViewModel.IsEmpty) {
                _shipsSelectorsStatesController.SwitchIntoState(VSM_ContainerContentShipsSelectorsBlock.Managers.VSM_ContainerContentShipsSelectorsManager.ToString(), VSM_ContainerContentShipsSelectorsBlock.VSM_ContainerContentShipsSelectorsManager.StateEmpty.ToString(), duration, Ease.InOutSine);
                // The empty case always resizes the scroll view instantly, whatever instant was
                // passed.
                SetWorkshopScrollViewState(false, true);
                _repairWorkshopContentStatesController.SwitchIntoState(VSM_RepairWorkshopContent.Managers.VSM_RepairWorkshopManager.ToString(), VSM_RepairWorkshopContent.VSM_RepairWorkshopManager.StateWorkshopEmpty.ToString(), duration, Ease.InOutSine);
                _repairActionStatesController.SwitchIntoState(VSM_ContainerRepairActions.Managers.VSM_WorkshopRepairActionsManager.ToString(), VSM_ContainerRepairActions.VSM_WorkshopRepairActionsManager.StateEmpty.ToString(), duration, Ease.InOutSine);
            }
            // In this branch the content block is not switched, so it keeps its previous state
            // while the single selector is open.
            if(!string.IsNullOrEmpty(ViewModel.SelectedShipType)) {
                _repairActionStatesController.SwitchIntoState(VSM_ContainerRepairActions.Managers.VSM_WorkshopRepairActionsManager.ToString(), VSM_ContainerRepairActions.VSM_WorkshopRepairActionsManager.StateBeginRepair.ToString(), duration, Ease.InOutSine);
                _shipsSelectorsStatesController.SwitchIntoState(VSM_ContainerContentShipsSelectorsBlock.Managers.VSM_ContainerContentShipsSelectorsManager.ToString(), VSM_ContainerContentShipsSelectorsBlock.VSM_ContainerContentShipsSelectorsManager.StateSingleSelector.ToString(), duration, Ease.OutExpo);
                SetWorkshopScrollViewState(true, instant);
            } else if(ViewModel.ReadyToRepair) {
                _repairActionStatesController.SwitchIntoState(VSM_ContainerRepairActions.Managers.VSM_WorkshopRepairActionsManager.ToString(), VSM_ContainerRepairActions.VSM_WorkshopRepairActionsManager.StateBeginRepair.ToString(), duration, Ease.InOutSine);
                _shipsSelectorsStatesController.SwitchIntoState(VSM_ContainerContentShipsSelectorsBlock.Managers.VSM_ContainerContentShipsSelectorsManager.ToString(), VSM_ContainerContentShipsSelectorsBlock.VSM_ContainerContentShipsSelectorsManager.StateGlobalSelector.ToString(), duration, Ease.OutExpo);
                SetWorkshopScrollViewState(false, instant);
                _repairWorkshopContentStatesController.SwitchIntoState(VSM_RepairWorkshopContent.Managers.VSM_RepairWorkshopManager.ToString(), VSM_RepairWorkshopContent.VSM_RepairWorkshopManager.StateWorkshopReadyToRepair.ToString(), duration, Ease.InOutSine);
            }
        }

        /// <summary>
        /// Returns early when the requested layout is already applied, so repeated calls are cheap.
        /// The size state always switches with duration 0; instant only decides whether the content
        /// position is preserved afterwards.
        /// </summary>
        private void SetWorkshopScrollViewState(bool withSingleSelector, bool instant) {
            if(_isScrollWithSingleSelector == withSingleSelector) return;
            _isScrollWithSingleSelector = withSingleSelector;
            var scrollContentPosition = Vector3.zero;
            if(!instant) {
                // Captures the content's world position before the resize so it can be restored
                // below.
                scrollContentPosition = _transformScrollViewContent.position;
            }
            _workshopScrollViewStatesController.SwitchIntoState(VSM_WidgetShipItemsScroller.Managers.WorkshopScrollViewSize.ToString(), withSingleSelector ? VSM_WidgetShipItemsScroller.WorkshopScrollViewSize.WithSingleSelector.ToString() : VSM_WidgetShipItemsScroller.WorkshopScrollViewSize.Default.ToString(), 0f, Ease.Flash);
            // Re-anchoring runs after the size state switch so the animated anchors, the
            // container, the drag area and the panel all pick up the new size. The scroll view is
            // then told its content changed.
            _animatedAnchorsScrollViewWidget.ForcedUpdate();
            _widgetScrollViewContainer.UpdateAnchors();
            _widgetShipsScrollDragArea.UpdateAnchors();
            _panelScrollView.UpdateAnchors();
            _scrollView.OnContentRefreshed();
            // Keeps the content at its old vertical position and moves the centering widget by the
            // same offset. For example, if the content y was 1.0 before the resize and 0.6 after,
            // the difference is 0.4: the content is put back at 1.0 and the centering widget moves
            // up by 0.4. In instant mode the content stays wherever re-anchoring put it.
            if(!instant) {
                var endedPosition      = _transformScrollViewContent.position;
                var centeringDiff      = new Vector3(0.0f, (scrollContentPosition - endedPosition).y);
                endedPosition.y          = scrollContentPosition.y;
                _transformScrollViewContent.position = endedPosition;
                _centeringWidget.position += centeringDiff;
                _scrollView.OnScrollBackToContentAfterContentChange();
            }
        }
        #endregion

        /// <summary>
        /// Handler for ViewModel.OnApplied. It plays the power trail effect at the progress-bar
        /// pivot that OnInitialized registered, and wraps the call in SafeInvokers.Safe.
        /// </summary>
        private void Applied() {
            SafeInvokers.Safe(() => {
                QUATELORSystem.Instance.TrailEffectSystem.PlayPower(_widgetRepairProcessController.GetProgressBarPivot(), 10);
            });
        }
        
        private void OpenFaqSection() {
            MainApplication.Instance.MainHelpShift.ShowFaqArticle("66");
        }
		
	}
}
