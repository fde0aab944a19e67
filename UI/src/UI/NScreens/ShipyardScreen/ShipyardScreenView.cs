/*
 * Draws the shipyard: a scrolling ship list, a substate toggle button and four state panels
 * (production, progress, locked, activate). Each panel is bound to the matching child view model
 * when the view is initialized. The view model picks the state, and the view reacts to
 * ShipyardStateChanged by exiting the old panel and entering the new one, so only one panel is
 * entered at a time. Its other events update the list, the toggle button, tooltips and a trail
 * effect. Input flows the other way: ship picks, toggle clicks and build counts call into the view
 * model. Subscribe and Unsubscribe mirror each other handler for handler.
 */
using QUATELOR.Screens;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NFleetConstructionScreen;
using UI.NScreens.ShipyardScreen.States;
using UI.NScreens.ShipyardScreen.Tooltips;
using UI.NScreens.ShipyardScreen.Widgets;
using UnityEngine;
using Assets.Scripts.UI.Helpers;
using Core.Utilities.GameObject;
using GameObject = UnityEngine.GameObject;
using QUATELOR.Localization;
using System;
using QUATELOR;
using SA.Shared.Logic.Parameters;

namespace UI.NScreens.ShipyardScreen
{
    public class ShipyardScreenView : ScreenViewBase<ShipyardScreenViewModel, NFleetConstructionScreenParameters>
    {
        [SerializeField] private ShipyardItemsView _fleetItemsView;
        [SerializeField] private ShipyardSubstateButton _switchSubstateButton;
        [SerializeField] private ShipyardProductionStateView _productionState;
        [SerializeField] private ShipyardProgressStateView _progressState;
        [SerializeField] private ShipyardLockedStateView _lockedState;
        [SerializeField] private ShipyardActivateStateView _activateState;
        [SerializeField] private GameObject _productionTooltipContentPrefab;
        [SerializeField] private GameObject _defenceTooltipContentPrefab;
        [SerializeField] private TooltipVisibilityController _defenceTooltipController;
        [SerializeField] private int _defenceTooltipWidth;

        /// <summary>
        /// Replaced by a new instance every time the production tooltip is shown, so volume updates
        /// go to the latest one.
        /// </summary>
        private TooltipOrderVolumeContent _volumeTooltip;
        /// <summary>
        /// The panel entered last. It is null until the first state change, which is why both exit
        /// calls check it.
        /// </summary>
        private IShipyardStateView _currentStateView;

        public UIButton TrainButton => _productionState.TrainButton;

        public UIButton ActivateButton => _activateState.ActivateButton;

        public string ShipId => ViewModel.UnitId;

        public AbstractScreenParameters Parameters => ViewParams;

        public UIButton GetShipSwitchButton(string shipType) => _fleetItemsView.GetShipSwitchButton(shipType);

        public UIButton GetShipCategorySwitchButton(string shipType) => _fleetItemsView.GetShipCategorySwitchButton(shipType);

        /// <summary>
        /// Selecting the unit can synchronously raise a forced state change that swaps the panel.
        /// The count is applied only if the production panel is the one entered afterwards, so
        /// counts for locked, unactivated or in-production units are dropped. If the same unit is
        /// already selected, the current panel is kept.
        /// </summary>
        public void SetUnitsCountToBuild(string unitId, int count)
        {
            ViewModel.SelectUnit(unitId);
            if (ReferenceEquals(_currentStateView, _productionState))
            {
                _productionState.SetUnitsCountToBuild(count);
            }
        }

        public void ShowSpeedUpButton() => _progressState.ShowSpeedUpButton();

        public void HideSpeedUpButton() => _progressState.HideSpeedUpButton();

        public void UpdateState()
        {
            ViewModel.UpdateState();
        }


        /// <summary>
        /// The panels are bound to the child view models that the view model creates in its own
        /// OnInitialized, so that must already have run. The progress bar pivot is registered as
        /// the point of interest for ProductionComplete events.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            _productionState.Initialize(ViewModel.ProductionViewModel);
            _progressState.Initialize(ViewModel.ProgressViewModel);
            _lockedState.Initialize(ViewModel.LockedViewModel);
            _activateState.Initialize(ViewModel.ActivateViewModel);

            QUATELORSystem.Instance.AddNewEventPointInterest(new EventPointInterestHelper
            {
                EventType = SA.Shared.Logic.Parameters.EventType.ProductionComplete,
                Target = _progressState.GetProgressBarPivot()
            });
        }

        /// <summary>
        /// Panels are torn down before the base deinitialization, the reverse of the order in
        /// OnInitialized.
        /// </summary>
        protected override void OnDeinitialized()
        {
            _productionState.Deinitialize();
            _progressState.Deinitialize();
            _lockedState.Deinitialize();
            _activateState.Deinitialize();
            base.OnDeinitialized();
        }

        /// <summary>
        /// Defaults to the production panel, so Production and any unlisted state show it. Example:
        /// going from Locked to Progress exits the locked panel and enters the progress panel with
        /// the unit id. It then snaps the toggle button to the current substate instantly, because
        /// the panel was rebuilt.
        /// </summary>
        private void OnShipyardStateChanged(ShipyardState newState, ViewParams<string> parameters)
        {
            if (_currentStateView != null)
                _currentStateView.Exit();

            _currentStateView = _productionState;
            switch (newState)
            {
                case ShipyardState.Progress:
                    _currentStateView = _progressState;
                    break;
                case ShipyardState.Locked:
                    _currentStateView = _lockedState;
                    break;
                case ShipyardState.Activate:
                    _currentStateView = _activateState;
                    break;
            }

            _currentStateView.Enter(parameters);
            _switchSubstateButton.SetState(ViewModel.CurrentSubstate, true);
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            _fleetItemsView.OnShipSelected += ShipSelectedInScrollViewHandler;

            _defenceTooltipController.ShowTooltip += OnShowDefenceTooltip;
            _defenceTooltipController.HideTooltip += OnHideTooltip;

            _switchSubstateButton.Clicked += OnSwitchSubstateClick;
            // This source uses Subscribe and Del instead of event syntax. The matching Del in
            // Unsubscribe has to stay paired with it.
            _productionState.OnDefenceVolumeNeedUpdate.Subscribe(TriggerPopupForDisplay);

            ViewModel.SubstateChanged += SubstateChangedHandler;
            ViewModel.UnitIdChanged += UnitIdChangedHandler;
            ViewModel.ProductionStarted += OnProductionStarted;
            ViewModel.ProductionApplied += ProductionAppliedHandler;

            ViewModel.ShowProductionTooltip += OnShowProductionProductionTooltip;
            ViewModel.UpdateProductionTooltip += OnUpdateProductionTooltip;
            ViewModel.HideTooltip += OnHideTooltip;

            ViewModel.ShipyardStateChanged += OnShipyardStateChanged;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            _fleetItemsView.OnShipSelected -= ShipSelectedInScrollViewHandler;

            _defenceTooltipController.ShowTooltip -= OnShowDefenceTooltip;
            _defenceTooltipController.HideTooltip -= OnHideTooltip;

            _switchSubstateButton.Clicked -= OnSwitchSubstateClick;
            _productionState.OnDefenceVolumeNeedUpdate.Del(TriggerPopupForDisplay);

            ViewModel.SubstateChanged -= SubstateChangedHandler;
            ViewModel.UnitIdChanged -= UnitIdChangedHandler;
            ViewModel.ProductionStarted -= OnProductionStarted;
            ViewModel.ProductionApplied -= ProductionAppliedHandler;

            ViewModel.ShowProductionTooltip -= OnShowProductionProductionTooltip;
            ViewModel.UpdateProductionTooltip -= OnUpdateProductionTooltip;
            ViewModel.HideTooltip -= OnHideTooltip;

            ViewModel.ShipyardStateChanged -= OnShipyardStateChanged;
        }

        /// <summary>
        /// Enter resets the state and the substate. A panel is entered only after a unit is
        /// selected, either from the parameters during Enter or later from the list.
        /// </summary>
        protected override void OnActivated(bool instantly)
        {
            ViewModel.Enter();
        }

        /// <summary>
        /// Only the panel is exited. The reference is kept, so the next state change exits it again
        /// before entering another.
        /// </summary>
        protected override void OnDeactivated(bool instantly)
        {
            if (_currentStateView != null)
                _currentStateView.Exit();
        }

        private void OnSwitchSubstateClick()
        {
            // The view model answers through SubstateChanged, which reaches SetState with instant
            // false.
            ViewModel.SwitchSubstate(false);
        }

        private void OnProductionStarted()
        {
            // The view model has already selected the unit whose production started, so this
            // refreshes that unit's list entry.
            _fleetItemsView.UpdateFleetItemView(ViewModel.UnitId);
        }

        private void SubstateChangedHandler(ShipyardSubstate substate, bool instant)
        {
            _switchSubstateButton.SetState(substate, instant);
        }

        private void UnitIdChangedHandler()
        {
            // Also raised by Enter when no unit is selected, and then the list is set with an
            // empty id.
            _fleetItemsView.Set(ViewModel.UnitId, ViewModel.AllowedCategories);
        }

        private void ProductionAppliedHandler()
        {
            // Raised only after an ApplyEntityCompletion command reports success. The effect
            // starts at the progress bar.
            QUATELORSystem.Instance.TrailEffectSystem.PlayPower(_progressState.GetProgressBarPivot(), 10);
        }

        /// <summary>
        /// Also writes the id into ViewParams, which the screen returns to the UI system as its
        /// current parameters.
        /// </summary>
        private void ShipSelectedInScrollViewHandler(string unitId, bool fromRight)
        {
            ViewModel.SelectUnit(unitId);
            ViewParams.UnitId = unitId;
        }

        /// <summary>
        /// A fresh tooltip is made from the prefab each time and kept in _volumeTooltip, so later
        /// volume changes can reach it.
        /// </summary>
        private void OnShowProductionProductionTooltip(string description, float currentVolume, float maxVolume, GameObject target)
        {
            _volumeTooltip = GameObjectUtilities.Instantiate(_productionTooltipContentPrefab).GetComponent<TooltipOrderVolumeContent>();
            _volumeTooltip.SetDescription(description);
            _volumeTooltip.SetVolume(currentVolume, maxVolume);

            StandaloneWidgetHelper.ShowTooltip(_volumeTooltip.gameObject, target, TooltipContainer.TooltipPosition.Top, true);
        }

        /// <summary>
        /// Passes false for dontUseAutoHide, while the hover path keeps the default true and has a
        /// matching HideTooltip handler.
        /// </summary>
        private void TriggerPopupForDisplay()
        {
            ShowTooltip(false);
        }

        private void OnShowDefenceTooltip()
        {
            ShowTooltip();
        }

        private void ShowTooltip(bool dontUseAutoHide = true)
        {
            // A new label is made for each show, filled with the localized text and given the
            // configured width, then anchored above the defence tooltip controller.
            var labelController = GameObjectUtilities.Instantiate(_defenceTooltipContentPrefab).GetComponent<UILabel>();
            labelController.text = NLocaleSystem.GetString("shipyard_cyberplant_upgrade_tooltip");
            labelController.width = _defenceTooltipWidth;

            StandaloneWidgetHelper.ShowTooltip(labelController.gameObject, _defenceTooltipController.gameObject, TooltipContainer.TooltipPosition.Top, dontUseAutoHide);
        }

        /// <summary>
        /// Updates that arrive before any production tooltip has been shown are ignored.
        /// </summary>
        private void OnUpdateProductionTooltip(float currentVolume, float maxVolume)
        {
            if (_volumeTooltip != null)
            {
                _volumeTooltip.SetVolume(currentVolume, maxVolume);
            }
        }

        /// <summary>
        /// Defence and production tooltips both close through this same helper call.
        /// </summary>
        private void OnHideTooltip()
        {
            StandaloneWidgetHelper.HideTooltip();
        }
    }
}
