/*
 * Shows a batch of units that is already in production: the remaining time, a progress bar, the
 * build count against the maximum and, for defence units, free defence volume. Update calls
 * UpdateView every frame while the object is active. Speed-up and cancel clicks go to the view
 * model, and substates raised by the model switch the info and stats animators and the ship render
 * before the state controller from Awake animates the layout. Activation resets the bar, hooks the
 * speed-up button, fills the unit details and draws once before calling EnterState.
 */
using Core.Utilities.Extensions;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using UI.NScreens.ShipyardScreen.Tooltips;
using UI.NScreens.ShipyardScreen.Widgets;
using UI.NWidgets;
using UI.NWidgets.V2;
using UnityEngine;
using ShipRenderedCard = UI.NWidgets.ShipRenderedCard;
using F = QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatTime;
using SA.Shared.Logic.Parameters.GameParameters;
using System.Collections.Generic;
using static VSM_Progress;

namespace UI.NScreens.ShipyardScreen.States
{
	
	public class ShipyardProgressStateView : ViewBase<ShipyardProgressViewModel, ViewParams<string>>,
											 IShipyardStateView
	{
		[SerializeField] private UILabel                      _labelTime;
		[SerializeField] private NProgressBar                 _progressBar;
		[SerializeField] private GameObject                   _speedUpButton;
		[SerializeField] private UnitInfoWidget               _infoWidget;
		[SerializeField] private UnitInfoAnimator             _infoWidgetAnimator;
		[SerializeField] private UnitDetailsWidget            _unitDetails;
		[SerializeField] private DamageStatsAnimator          _statsAnimator;
		[SerializeField] private NWidgetPowerVolumeSlashed 	  _volumeWidget;
		[SerializeField] private NWidgetPowerVolumeSlashed 	  _defenceLimitWidget;
		[SerializeField] private GameObject                   _substateButton;
		[SerializeField] private ShipyardUnitView    		  _shipView;
		[SerializeField] private List<TooltipVisibilityController> _tooltipTargets;
		
		[SerializeField] private float                        _animationTime;
		[SerializeField] private DG.Tweening.Ease             _easeType;

		/// <summary>
		/// Fetched from _speedUpButton on each activation.
		/// </summary>
		private NLocalizedButton				  _buttonSpeedUp;
		private ViewStateControllerShipyardProgress _stateController;

		/// <summary>
		/// The same label transform is passed to SpeedupProduction as its anchor.
		/// </summary>
		public Transform GetProgressBarPivot()
		{
			return _progressBar.Label.transform;
		}

		public void OnSpeedUpClick()
		{
			ViewModel.SpeedupProduction(_progressBar.Label.transform);
		}

		public void OnCancelClick()
		{
			ViewModel.CancelProduction();
		}

		public void OnEnterSubstate( ShipyardSubstate substate )
		{
			// If the substate is neither Normal nor Stats, an empty state name reaches
			// SwitchIntoState.
			string stateName = string.Empty;
			switch (substate)
			{
				case ShipyardSubstate.Normal:
					_statsAnimator.SetVisibility(false);
					_infoWidgetAnimator.SetState(InfoWidgetState.Basic);
					_shipView.ShowUnit(ViewModel.UnitId, ShipRenderedCard.ShipViewState.Normal);
					stateName = VSM_Progress_Manager.Normal.ToString();
					break;
				case ShipyardSubstate.Stats:
					_statsAnimator.SetVisibility(true);
					_infoWidgetAnimator.SetState(InfoWidgetState.Full);
					_shipView.ShowUnit(ViewModel.UnitId, ShipRenderedCard.ShipViewState.Stats);
					stateName = VSM_Progress_Manager.Stats.ToString();
					break;
			}

			_stateController.SwitchIntoState(Managers.VSM_Progress_Manager.ToString(), stateName, _animationTime, _easeType);
		}

		public void Enter(ViewParams<string> parameters)
		{
			Activate(parameters, false);
		}

		public void Exit()
		{
			Deactivate(false);
		}

		private void UpdateView()
		{
			_labelTime.text = TimeFormatHelper.ApplyFormatTime(ViewModel.RemainingTime, F.Process);

            _volumeWidget.SetupDoubleValues(ViewModel.BuildCount, ViewModel.MaxCount);
			_infoWidget.SetCount(ViewModel.BuildCount);

			// The bar is written only for a positive duration, so a zero-length production keeps
			// the value set in OnActivated.
			if (ViewModel.Duration.TotalSeconds > 0)
			{
				_progressBar.value = ViewModel.Progress;
			}
				
			UpdateDefenceLimitWidget();
		}

		public void ShowSpeedUpButton()
		{
			_speedUpButton.SetActive(true);
		}

		public void HideSpeedUpButton()
		{
			_speedUpButton.SetActive(false);
		}

		protected override void OnActivated(bool instantly)
		{
			gameObject.SetActive(true);

			_infoWidget.SetUnit(ViewModel.UnitId);
			// Starts the bar at a small non-zero value, which stays when UpdateView skips the
			// write for a zero duration.
			_progressBar.value = 0.001f;

			_buttonSpeedUp = _speedUpButton.GetComponent<NLocalizedButton>();
			// This runs on every activation, so the add has to allow for the handler already being
			// present.
			_buttonSpeedUp.onClick.AddIfNotPresent(OnSpeedUpClick);
			
			_substateButton.gameObject.SetActive( true );
			
			_unitDetails.Setup(ViewModel.UnitId);
			
			UpdateView();
			
			ViewModel.EnterState();
		}

		protected override void OnDeactivated(bool instantly)
		{
			gameObject.SetActive(false);
			_defenceLimitWidget.gameObject.SetActive(false);
			// Unlike the production view, deactivation also hides the damage stats.
			_statsAnimator.SetVisibility(false);
			ViewModel.OnHideTooltip();
		}

		protected override void Subscribe()
		{
			base.Subscribe();
			
			ViewModel.SubstateEntered += OnEnterSubstate;

			foreach (TooltipVisibilityController visCtl in _tooltipTargets)
			{
				visCtl.ShowTooltip += RequestTooltip;
				visCtl.HideTooltip += ViewModel.OnHideTooltip;
			}
		}

		protected override void Unsubscribe()
		{
			// Here base.Unsubscribe runs first, the same order as Subscribe.
			base.Unsubscribe();

			ViewModel.SubstateEntered -= OnEnterSubstate;

			foreach (TooltipVisibilityController visCtl in _tooltipTargets)
			{
				visCtl.ShowTooltip -= RequestTooltip;
				visCtl.HideTooltip -= ViewModel.OnHideTooltip;
			}
		}
		
		private void RequestTooltip()
		{
			// Always anchors to the second tooltip target, so the list needs at least two entries.
			ViewModel.RequestShowTooltip(_tooltipTargets[1].gameObject );
		}
		
		private void UpdateDefenceLimitWidget()
		{
			_defenceLimitWidget.gameObject.SetActive(ViewModel.IsDefenceUnit);

			if (ViewModel.IsDefenceUnit)
			{
				_defenceLimitWidget.SetupDoubleValues(ViewModel.FreeDefenceVolume, ViewModel.DefenceVolumeLimit);
			}
		}
		
		
		private void Awake()
		{
			_stateController = GetComponent<ViewStateControllerShipyardProgress>();
		}

		/// <summary>
		/// Unity stops calling Update once OnDeactivated sets the GameObject inactive, so redrawing
		/// every frame happens only while the panel is shown.
		/// </summary>
		private void Update()
		{
			UpdateView();
		}
	}
}
