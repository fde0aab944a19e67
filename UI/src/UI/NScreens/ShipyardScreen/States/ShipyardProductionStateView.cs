/*
 * Drives the shipyard panel where the player picks how many units to build. The view forwards
 * slider counts and build clicks to its view model and redraws the resources, time, volume and
 * defence-limit widgets when the model raises its events. Subscribe wires the slider, the
 * plus/minus buttons, the tooltip targets and four view-model events, and Unsubscribe removes the
 * same handlers. The slider and the model's count are kept in step both ways: slider changes call
 * SetUnitsCount, and UnitsCountUpdated writes the model's count back into the slider. Activation
 * fills the unit info, resources and details first and calls EnterState last.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets.Sliders;
using UI.NScreens.ShipyardScreen.Tooltips;
using UI.NScreens.ShipyardScreen.Widgets;
using UI.NWidgets;
using UI.NWidgets.V2;
using UnityEngine;
using ShipRenderedCard = UI.NWidgets.ShipRenderedCard;
using SA.Shared.Logic.Parameters.GameParameters;
using static VSM_Production;
using PelteLix.UnityCore.CoroutineSystem;

namespace UI.NScreens.ShipyardScreen.States
{
	public class ShipyardProductionStateView : ViewBase<ShipyardProductionViewModel, ViewParams<string>>,
											   IShipyardStateView
	{
		/// <summary>
		/// Enabled by OnValuesUpdated only while ViewModel.MinBuildLimit is above zero.
		/// </summary>
		[SerializeField] public UIButton TrainButton;
		[SerializeField] private UILabel _labelTime;
		[SerializeField] private SliderWithButtons _sliderWithButtons;
		[SerializeField] private NSliderWrapper _slider;
		[SerializeField] private NWidgetCommonResources _resorucesWidget;
		[SerializeField] private NWidgetPowerVolumeSlashed _volumeWidget;
		[SerializeField] private NWidgetPowerVolumeSlashed _defenceLimitWidget;
		[SerializeField] private List<TooltipVisibilityController> _tooltipTargets;
		[SerializeField] private UnitDetailsWidget _unitDetails;
		[SerializeField] private DamageStatsAnimator _statsAnimator;
		[SerializeField] private UnitInfoWidget _infoWidget;
		[SerializeField] private UnitInfoAnimator _infoWidgetAnimator;
		[SerializeField] private GameObject _substateButton;
		[SerializeField] private ShipyardUnitView _shipView;

		[SerializeField] private float _animationTime;
		[SerializeField] private Ease _easeType;
		
		/// <summary>
		/// Taken from the same GameObject in Awake and used by OnEnterSubstate to animate between
		/// the Normal and Stats layouts.
		/// </summary>
		private ViewStateControllerShipyardProduction _stateController;
		/// <summary>
		/// True while the slider is held; UpdateLimitWidgetColor passes false to the highlight
		/// whenever this is false.
		/// </summary>
		private bool                                  _sliderPressed;

		/// <summary>
		/// Published when the plus button is pressed for a defence unit and
		/// ViewModel.CanBuildCount(1) returns true.
		/// </summary>
		public EventTrigger OnDefenceVolumeNeedUpdate = new EventTrigger();
		
		public void OnBuildClick()
		{
			ViewModel.BuildSelectedUnit();
		}

		public void SetUnitsCountToBuild(int count)
		{
			// Passes true as the second argument, while the slider path in OnSliderValueChange
			// passes false.
			ViewModel.SetUnitsCount(count, true);
		}

		public void Enter(ViewParams<string> parameters)
		{
			// Both Enter and Exit pass false for the instantly flag.
			Activate(parameters, false);
		}

		public void Exit()
		{
			Deactivate(false);
		}

		protected override void Subscribe()
		{
			base.Subscribe();

			_slider.OnChange += OnSliderValueChange;
			_slider.OnSliderPress += OnSliderPressed;
			_slider.OnSliderDrag += OnSliderDrag;

			_sliderWithButtons.OnButtonPressed.Subscribe(UpdateLimitWidgetColorOnButtonPressed);

			foreach (TooltipVisibilityController visCtl in _tooltipTargets)
			{
				visCtl.ShowTooltip += RequestTooltip;
				// A method group is bound here, and the matching removal in Unsubscribe works
				// because delegates with the same target and method compare equal.
				visCtl.HideTooltip += ViewModel.OnHideTooltip;
			}

			ViewModel.SubstateEntered += OnEnterSubstate;
			ViewModel.ValuesUpdated += OnValuesUpdated;
			ViewModel.LimitsUpdated += OnLimitsUpdated;
			ViewModel.UnitsCountUpdated += OnUnitsCountUpdated;
		}

		protected override void Unsubscribe()
		{
			// Handlers are removed before base.Unsubscribe, the reverse of Subscribe, where the
			// base call comes first.
			_slider.OnChange -= OnSliderValueChange;
			_slider.OnSliderPress -= OnSliderPressed;
			_slider.OnSliderDrag -= OnSliderDrag;

			_sliderWithButtons.OnButtonPressed.Del(UpdateLimitWidgetColorOnButtonPressed);

			foreach (TooltipVisibilityController visCtl in _tooltipTargets)
			{
				visCtl.ShowTooltip -= RequestTooltip;
				visCtl.HideTooltip -= ViewModel.OnHideTooltip;
			}

			ViewModel.SubstateEntered -= OnEnterSubstate;
			ViewModel.ValuesUpdated -= OnValuesUpdated;
			ViewModel.LimitsUpdated -= OnLimitsUpdated;
			ViewModel.UnitsCountUpdated -= OnUnitsCountUpdated;

			base.Unsubscribe();
		}

		protected override void OnActivated(bool instantly)
		{
			gameObject.SetActive(true);

			_infoWidget.SetUnit(ViewModel.UnitId);
			_infoWidget.SetCount(ViewModel.UnitsToBuild);

			_resorucesWidget.UpdateResources(ViewModel.RequiredResources, true);

			_substateButton.gameObject.SetActive( true );

			_unitDetails.Setup(ViewModel.UnitParams.Id);

			// Called after the widgets are filled.
			ViewModel.EnterState();
		}

		protected override void OnDeactivated(bool instantly)
		{
			gameObject.SetActive(false);
			// Hidden here and shown again only by UpdateDefenceLimitWidget, when values update for
			// a defence unit.
			_defenceLimitWidget.gameObject.SetActive(false);
			ViewModel.OnHideTooltip();
		}

		private void OnEnterSubstate(ShipyardSubstate substate)
		{
			// If the substate is neither Normal nor Stats, stateName stays empty and the empty
			// name is passed to SwitchIntoState.
			string stateName = string.Empty;
			switch (substate)
			{
				case ShipyardSubstate.Normal:
					_infoWidgetAnimator.SetState(InfoWidgetState.Basic);
					_statsAnimator.SetVisibility(false);
					_shipView.ShowUnit(ViewModel.UnitId, ShipRenderedCard.ShipViewState.Normal);
					stateName = VSM_Production_Manager.Normal.ToString();
					break;
				case ShipyardSubstate.Stats:
					_infoWidgetAnimator.SetState(InfoWidgetState.Full);
					_statsAnimator.SetVisibility(true);
					_shipView.ShowUnit(ViewModel.UnitId, ShipRenderedCard.ShipViewState.Stats);
					stateName = VSM_Production_Manager.Stats.ToString();
					break;
			}

			_stateController.SwitchIntoState(Managers.VSM_Production_Manager.ToString(), stateName, _animationTime, _easeType);
		}
		
		private void RequestTooltip()
		{
			// The second tooltip target is always the anchor, whichever target raised ShowTooltip,
			// so _tooltipTargets needs at least two entries or the index throws.
			ViewModel.RequestShowTooltip(_tooltipTargets[1].gameObject );
		}
		
		private void OnSliderDrag()
		{
			UpdateLimitWidgetColor();
		}

		private void OnSliderValueChange(int value)
		{
			// The highlight is updated before the count reaches the model.
			UpdateLimitWidgetColor();
			ViewModel.SetUnitsCount(value, false);
		}

		private void OnSliderPressed(bool pressed)
		{
			_sliderPressed = pressed;
			UpdateLimitWidgetColor();
		}

		private void OnValuesUpdated()
		{
			TrainButton.isEnabled = ViewModel.MinBuildLimit > 0;

			// Shows the chosen count against the limit imposed by the queue.
			_volumeWidget.SetupDoubleValues(ViewModel.UnitsToBuild, ViewModel.LimitByQueue);
			_resorucesWidget.UpdateResources(ViewModel.RequiredResources, false);

			_labelTime.text = ViewModel.TotalBuildTime;

			_infoWidget.SetCount(ViewModel.UnitsToBuild);

			UpdateDefenceLimitWidget();
		}

		private void OnLimitsUpdated()
		{
			// If ConfigureSlider leaves the slider on a different value than before, the model is
			// told the new count so both agree; if the value is unchanged, no call is made.
			var oldValue = _slider.CurrentValue;
			// If the limits are wider numeric types, a value outside the int range throws
			// OverflowException here instead of wrapping around.
			checked
			{
				_slider.ConfigureSlider(0, (int)ViewModel.LimitByQueue, (int) ViewModel.MinBuildLimit,
					(int) ViewModel.MaxBuildLimit, ViewModel.MaxCountWeCanBuy, true );
			}

			if (oldValue != _slider.CurrentValue)
			{
				ViewModel.SetUnitsCount(_slider.CurrentValue, false);
			}
		}

		private void OnUnitsCountUpdated()
		{
			_slider.CurrentValue = ViewModel.UnitsToBuild;
		}

		private void UpdateDefenceLimitWidget()
		{
			// The widget is visible only for defence units, and its values are set only then.
			_defenceLimitWidget.gameObject.SetActive(ViewModel.IsDefenceUnit);

			if (ViewModel.IsDefenceUnit)
			{
				_defenceLimitWidget.SetupDoubleValues(ViewModel.FreeDefenceVolume, ViewModel.DefenceVolumeLimit);
			}
		}

		private void UpdateLimitWidgetColorOnButtonPressed(bool isPlusPressed = false)
		{
			// Only plus presses on defence units go on; a minus press (false, which is also the
			// default) or a non-defence unit returns at once.
			if (!isPlusPressed || !ViewModel.IsDefenceUnit) return;
			// Checks a count of one unit, not the slider value, to decide the immediate highlight.
			bool canBuildMore = ViewModel.CanBuildCount(1);
			_defenceLimitWidget.HightlightLabel(canBuildMore);
			if (canBuildMore)
			{
				OnDefenceVolumeNeedUpdate.Publish();
			}
			// Runs under the application's coroutine manager with this view as owner and
			// recomputes the highlight 0.25 seconds later from the slider value.
			MainApplication.Instance.CoroutineManager.StartCoroutine(this, PostUpdateLimitWidgetColor());
		}

		private IEnumerator PostUpdateLimitWidgetColor()
		{
			yield return new CoroutineSystemWaitForSeconds( 0.25f );
			UpdateLimitWidgetColor();
		}

		private void UpdateLimitWidgetColor()
		{
			// Example: the slider is held at 5 and CanBuildCount(5) is true, so the label is
			// highlighted; once the slider is released, the highlight gets false regardless of the
			// count.
			bool canBuildCurrent = _sliderPressed && ViewModel.CanBuildCount(_slider.CurrentSliderValue);
			_defenceLimitWidget.HightlightLabel(canBuildCurrent);
		}

		private void Awake()
		{
			_stateController = GetComponent<ViewStateControllerShipyardProduction>();
		}
	}
}
