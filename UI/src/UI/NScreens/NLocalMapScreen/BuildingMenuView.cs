/*
 * Drives the building menu on the local map from BuildingMenuViewModel. Activation plays the
 * animator's show state and registers the view as LocalMapModeHelper.BuildingHud. It also fades in
 * the shadow, moves the target building onto the visual camera's layer and starts the timelines
 * view; deactivation reverses these steps. Refresh picks the visible buttons from the view model's
 * construction state and instant cost, and view model events call it again. Animator callbacks are
 * passed on as OnShowing, OnShown and OnHidden.
 */
using System;
using System.Collections.Generic;
using Client;
using Game.LocalMode.Behaviour.Buildings;
using Game.LocalMode.Helpers;
using UI.NScreens.NLocalMapScreen;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using DG.Tweening;
using QUATELOR;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NDialogs;
using UnityEngine;
using Client.Helpers;
using Game.LocalMode;
using QUATELOR.Common;
using QUATELOR.Common;

using DialogResult = QUATELOR.Deprecated.Dialogs.INUIDialogResult;
using BuildingParams = SA.Shared.Logic.Parameters.GameParameters.BuildingParams;
using VoidResult = SA.Shared.Logic.Commands.Results.VoidResult;
using SA.Shared.Logic.Utilities;
using Buildings = SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using QUATELOR.StaticHelpers;
using QUATELOR.Common.NAnimation;
using QUATELOR.Common.NAnimation.AnimationStateControllers;
using QUATELOR.Common.BaseMVVM;
using System.Linq;
using UI.Helpers;
using UnityEngine.Rendering;


namespace UI.NScreens.NLocalMapScreen
{
	public class BuildingMenuView : ViewBase<BuildingMenuViewModel, BuildingMenuViewParams>, IAnimatorStateControllerShowListener,
																							IAnimatorStateControllerShownListener,
																							IAnimatorStateControllerHiddenListener
	{
		/// <summary>
		/// These three events are raised only from the animator listener callbacks in the Animator
		/// region.
		/// </summary>
		public event Action OnShown;
		public event Action OnShowing;
		public event Action OnHidden;

		[Header("Config")]
		[SerializeField] private float _menuShadowShowTime = 0.2f;
		[SerializeField] private float _menuShadowHideTime = 0.1f;
		/// <summary>
		/// Target alpha of the shadow when the menu opens; closing always fades to 0.
		/// </summary>
		[SerializeField] private float _menuShadowAlpha = 0.7f;

		#region Visual 

		#region Header

		[SerializeField] private UILabel _buildingLabel;
        [SerializeField] private BuildingLevelWidget _buildingLevelWidget;

		[SerializeField] private BuildingMenuButtonsVsmAdapter _buttonsVsmAdapter;
		
		#endregion

		#region Buttons

		public QUATELOR.Widgets.Tables.NTable ButtonsTable;

        [Header("Button links")]
        [SerializeField] private NWidgetBaseMenuButton _buttonDetails;
        [SerializeField] private NWidgetBaseMenuButton _buttonUpgrade;
        [SerializeField] private UILabel _buttonUpgradeLabel;
        [SerializeField] private NWidgetBaseMenuButton _buttonFinish;
		[SerializeField] private UILabel _finishCost;
		[SerializeField] private NWidgetBaseMenuButton _buttonFreeFinish;
		[SerializeField] private NWidgetBaseMenuButton _buttonSpeedup;
		[SerializeField] private GameObject _decorRadialButtonFinishFree;
		[SerializeField] private NWidgetBaseMenuButton _buttonFunctionOne;
		[SerializeField] private NWidgetBaseMenuButton _buttonFunctionTwo;

        public UIButton ButtonBuildUpgrade => _buttonUpgrade.Button;
        public UIButton ButtonFunctionOne => _buttonFunctionOne.Button;

		#endregion

		#region Timelines

		[SerializeField] private BuildingTimelinesView _timelinesView;

		#endregion

		#region Animation

		/// <summary>
		/// These must be assigned before use. OnInitialized reads BuildingVisualCamera's culling
		/// mask, and OnActivated reads MenuShadow's MeshRenderer.
		/// </summary>
		public Transform MenuShadow { private get; set; }
		public Camera BuildingVisualCamera { private get; set; }
		public LocalMapGameMode LocalMapGameModeRef { private get; set; }

		[SerializeField] private Animator _menuAnimator;
		/// <summary>
		/// These are switched off in OnStateHidden, but only if the view is inactive when the
		/// hidden state is reached.
		/// </summary>
		[SerializeField] private GameObject[] _objectsDisabledOnHidden;

		/// <summary>
		/// Fetched again on each activation through Renderer.material, which gives this renderer
		/// its own material instance to fade.
		/// </summary>
		private Material _menuShadowMaterial;

		#endregion

		#region Camera and building visuals managment

		/// <summary>
		/// Captured once at initialization. ReleaseBuildingVisual restores it after
		/// TakeBuildingVisual has narrowed the mask.
		/// </summary>
		private int _defaultCameraLayerMask;

		#endregion

		#endregion

		public bool IsShown => IsActive;
		/// <summary>
		/// Null while the view is inactive, even though ViewParams may still hold a target.
		/// </summary>
		public BuildingVisual CurrentBuildingVisual => IsActive ? ViewParams.Target : null; 

		protected override void OnInitialized()
		{
			_timelinesView.Initialize();
			// This must run before any activation, because ReleaseBuildingVisual writes this saved
			// mask back.
			_defaultCameraLayerMask = BuildingVisualCamera.cullingMask;
		}

		protected override void OnDeinitialized()
		{
			_timelinesView.Deinitialize();
		}
		
		protected override void OnActivated(bool instantly)
		{
			_menuShadowMaterial = MenuShadow.gameObject.GetComponent<MeshRenderer>().material;
			
			// The IsActive parameter drives the animator's transitions. Instant activation jumps
			// straight to Shown, otherwise the Show state plays.
			_menuAnimator.SetBool("IsActive", true);
			_menuAnimator.Play(instantly ? SimpleAnimatorState.Shown.ToString() : SimpleAnimatorState.Show.ToString());

			LocalMapModeHelper.BuildingHud = this;
			
			// header
			_buildingLabel.text = CommonUIHelpers.GetBuildingName(ViewModel.BuildingId);
			// The adapter picks the functions state or None from the specialization and whether
			// the building exists.
			_buttonsVsmAdapter.Setup(ViewModel.Specialization, ViewModel.BuildingExists);
			
			// shadow
			DoFade(_menuShadowAlpha, _menuShadowShowTime);

			// Moves the target onto the visual camera's layer and turns the camera on.
			TakeBuildingVisual(ViewParams.Target);

			// timelines
			_timelinesView.Activate(new BuildingTimelinesViewParams(ViewModel.BuildingId, ViewModel.Specialization));
		}

		protected override void OnDeactivated(bool instantly)
		{
			_menuAnimator.SetBool("IsActive", false);
			// A non-instant hide is left to the animator reacting to IsActive being false.
			if (instantly) _menuAnimator.Play(SimpleAnimatorState.Hidden.ToString());

			_timelinesView.Deactivate();

			LocalMapModeHelper.BuildingHud = null;
			DoFade(0, _menuShadowHideTime);

			// Puts the building back on the Default layer and restores the camera mask. The camera
			// is switched off only if the view is inactive.
			ReleaseBuildingVisual(ViewParams.Target);
			
			LocalMapModeHelper.BuildingHud = null;
			// Besides clearing the HUD reference, this also drops the local map's building
			// selection.
			LocalMapModeHelper.ClearSelectedbuilding();
		}

		protected override void OnSetup(bool immediateSetup)
		{
			Refresh(immediateSetup);
		}

		private void Refresh(bool immediately)
		{
			// The last argument tells the level widget whether MainVersioning marks this
			// specialization as available.
			_buildingLevelWidget.Setup(ViewModel.BuildingLevel, ViewModel.BuildingMaxLevel,
				ViewModel.BuildingBoosted,
				ViewModel.CanStartConstruction,
				Core.MainApplication.Instance.MainVersioning.CheckIfAvailable(ViewModel.Specialization));
			// Upgrade is offered only when nothing is in progress, finish and speed-up only while
			// something is.
			bool isConstructionInProgress = ViewModel.IsConstructionInProgress;

			// First button
			_buttonUpgrade.gameObject.SetActive(!isConstructionInProgress && !ViewModel.IsBuildingMaxLevel);

			// Second button
			bool isFinishFree = ViewModel.InstantCost == 0;
			// While construction is in progress, InstantCost decides the buttons. At 0, only the
			// free finish button and its radial decor show. At 120, the paid finish button shows
			// "120" and speed-up shows too. With nothing in progress, all three are hidden.
			_buttonFreeFinish.gameObject.SetActive(isConstructionInProgress && isFinishFree);
			// The decor follows the free finish button's own active flag, so the two always show
			// together.
			_decorRadialButtonFinishFree.SetActive(_buttonFreeFinish.gameObject.activeSelf);
			_buttonFinish.gameObject.SetActive(isConstructionInProgress && !isFinishFree);
			// Zero is never written here; TimelineChanged updates this text on every timeline
			// tick.
			if (!isFinishFree) _finishCost.text = ViewModel.InstantCost.ToString();

			// Third button
			_buttonSpeedup.gameObject.SetActive(isConstructionInProgress && !isFinishFree);

			// Title
			_buttonUpgradeLabel.text = ViewModel.BuildingExists ? QUATELOR.Localization.NLocaleSystem.GetString("hudmenu_upgrade") : QUATELOR.Localization.NLocaleSystem.GetString("hudmenu_build");

			// Buttons table rerange
			ButtonsTable.Reposition();
		}
		
		/// <summary>
		/// Each handler added here is removed in Unsubscribe, so the two lists must stay matched.
		/// </summary>
		protected override void Subscribe()
		{
			_buttonDetails.Button.OnPostponedClick += DetailsPressed;
			_buttonUpgrade.Button.OnPostponedClick += UpgradePressed;
			_buttonFinish.Button.OnPostponedClick += FinishPressed;
            _buttonFreeFinish.Button.OnPostponedClick += FreeFinishPressed;
            _buttonSpeedup.Button.OnPostponedClick += SpeedupPressed;
			_buttonFunctionOne.Button.OnPostponedClick += FunctionOnePressed;
			_buttonFunctionTwo.Button.OnPostponedClick += FunctionTwoPressed;

			// building
			ViewModel.OnStateChanged += StateChanged;
			// Timeline ticks only update the cost text. Button visibility changes arrive through
			// StateChanged or TimelineFinishTypeChanged, which call Refresh.
			ViewModel.OnTimelineChanged += TimelineChanged;
			ViewModel.OnTimelineFinishTypeChanged += TimelineFinishTypeChanged;
			ViewModel.OnConstructionFinished += ConstructionFinished;
			ViewModel.OnConstructionInstantFinishFailed += ConstructionInstantFinishFailed;
		}

		protected override void Unsubscribe()
		{
			_buttonDetails.Button.OnPostponedClick -= DetailsPressed;
			_buttonUpgrade.Button.OnPostponedClick -= UpgradePressed;
			_buttonFinish.Button.OnPostponedClick -= FinishPressed;
            _buttonFreeFinish.Button.OnPostponedClick -= FreeFinishPressed;
            _buttonSpeedup.Button.OnPostponedClick -= SpeedupPressed;
			_buttonFunctionOne.Button.OnPostponedClick -= FunctionOnePressed;
			_buttonFunctionTwo.Button.OnPostponedClick -= FunctionTwoPressed;

			// building
			ViewModel.OnStateChanged -= StateChanged;
			ViewModel.OnTimelineChanged -= TimelineChanged;
			ViewModel.OnTimelineFinishTypeChanged -= TimelineFinishTypeChanged;
			ViewModel.OnConstructionFinished -= ConstructionFinished;
			ViewModel.OnConstructionInstantFinishFailed -= ConstructionInstantFinishFailed;
		}

		private void StateChanged()
		{
            Refresh(true);
        }

		private void TimelineFinishTypeChanged()
		{
			Refresh(true);
        }

		private void TimelineChanged()
		{
			// Text only: switching between the paid and free finish buttons is handled by the
			// other handlers.
			_finishCost.text = ViewModel.InstantCost.ToString();
		}

		private void ConstructionFinished()
		{
			Refresh(true);
        }

		private void ConstructionInstantFinishFailed(VoidResult result)
		{
		}

		
		private void DetailsPressed()
		{
            // Details and Upgrade both open the same construction screen for this building.
            UI.Helpers.ShowUIScreen.ShowBuildingConstructionScreen(ViewModel.BuildingId);
		}


		private void UpgradePressed()
		{
            UI.Helpers.ShowUIScreen.ShowBuildingConstructionScreen(ViewModel.BuildingId);
        }

        private void FinishPressed()
        {
            // Paid and free finish both go through InstantFinish. The view model checks the
            // progress state and handles the purchase flow.
            ViewModel.InstantFinish();
        }

        private void FreeFinishPressed()
        {
            ViewModel.InstantFinish();
        }

		private void SpeedupPressed()
		{
			ViewModel.SpeedUp();
		}

		private void FunctionOnePressed()
		{
			// BuildingUIHelper picks the action for this specialization.
			BuildingUIHelper.ButtonFunctionOnePressed(ViewModel.Specialization);
		}
		
		private void FunctionTwoPressed()
		{
			BuildingUIHelper.ButtonFunctionTwoPressed(ViewModel.Specialization);
		}

		#region Animator

		public void OnStateShow()
		{
			OnShowing.NullCheckInvoke();
		}

		public void OnStateShown()
		{
			OnShown.NullCheckInvoke();
		}

		public void OnStateHidden()
		{
			// A re-activation before this callback leaves the objects enabled.
			if (!IsActive)
			{
				foreach (GameObject o in _objectsDisabledOnHidden)
				{
					o.SetActive(false);
				}
			}

			OnHidden.NullCheckInvoke();
		}

		#endregion
		#region Shadow

		private void DoFade(float to, float duration)
		{
			// Kills the shadow tweens stored under this view's id, so a new fade does not run
			// against an earlier one. The new tween is tagged with the same id.
			List<Tween> tween = DOTween.TweensById(this, true);
			if (tween != null && tween.Count > 0)
				tween.ForEach(t => t.Kill());

			var tweener = _menuShadowMaterial.DOFade(to, duration);
			tweener.SetId(this);
		}

		#endregion

		#region Taking/Releasing the building visual

		private void TakeBuildingVisual(BuildingVisual target)
		{
			// Take visual from scene and 
			// and set it's params
			ViewParams.Target.gameObject.layer = BuildingVisualCamera.gameObject.layer;

			// Enable building layer back if it disabled
			int? persLayer = target.GetPersistentLayer();
			if (persLayer != null)
			{
				// Shift binds tighter than the bitwise OR. For persistent layer 9 and camera layer
				// 5 the mask is 512 | 32 = 544. With no persistent layer, the mask is left
				// unchanged.
				BuildingVisualCamera.cullingMask = 1 << (int)persLayer | 1 << BuildingVisualCamera.gameObject.layer;
			}

			// Take it from scene
			CommonUIHelper.SetLayerRecursively(target.gameObject, BuildingVisualCamera.gameObject.layer, persLayer);
			// The visual camera stays on until ReleaseBuildingVisual runs while the view is
			// inactive.
			BuildingVisualCamera.gameObject.SetActive(true);
		}

		private void ReleaseBuildingVisual(BuildingVisual target)
		{
			// rollback building params
			int? persLayer = target.GetPersistentLayer();
			// The building returns to Default, not to whatever layer it had before it was taken.
			int defLayer = LayerMask.NameToLayer("Default");
			ViewParams.Target.gameObject.layer = defLayer;

			// release building visual
			CommonUIHelper.SetLayerRecursively(target.gameObject, defLayer, persLayer);

			// Disable building layer back if it needed
			BuildingVisualCamera.cullingMask = _defaultCameraLayerMask;

			// IsActive is checked so the camera stays on if the view is active again at this
			// point.
			if (!IsActive)
				BuildingVisualCamera.gameObject.SetActive(false);
		}

		#endregion
	}
}
