/*
 * Shows the details of one warp slot. It binds a cell view and a cell-content view to the view
 * model's two sub-view-models and lists the moved and lost units with their power totals. It plays
 * the show and hide alpha animations, and a coroutine makes the cell track a content transform
 * while that transform's parent stays active. The header back button, the back button, the
 * content's info button and a content move all go through Back, which sets a flag and raises
 * OnWantToHide. OnDeactivated reads that flag to decide whether hiding finishes at once or after
 * the fade-out.
 */
using DialogMessage = UI.NDialogs.DialogMessage;
using System;
using System.Collections;
using System.Linq;
using Core;
using Core.Utilities.Extensions;
using PelteLix.UnityCore.CoroutineSystem;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Utilities;
using UI.NDialogs;
using UI.NScreens.NHyperBunker;
using UI.NScreens.NReportScreen;
using UI.NScreens.NWarpComplexScreen.ViewModels;
using UI.NScreens.NWarpComplexScreen.Views;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.WarpBeacons
{
	public class WarpComplexInfoView : ViewBase<WarpComplexInfoViewModel, WarpComplexInfoViewParams>
	{
		[SerializeField] private UIPanel _masterPanel;
		[SerializeField] private UIWidget _gradualShowUpWidget;
		[SerializeField] private UIPanel _instantShowUpPanel;
		[SerializeField] private WidgetWarpBeaconCellInfoList _widgetShipList;
		[SerializeField] private WarpBeaconCellView _viewWarpBeaconCell;
		[SerializeField] private WarpBeaconCellContentView _viewWarpBeaconCellContent;
		[SerializeField] private UIButton _helpButton;
		[SerializeField] private UIButton _backButton;
		[SerializeField] private UIButton _reportButton;
		[SerializeField] private GameObject _containerHelpInfo;
		[SerializeField] private NWidgetPowerVolume _widgetPowerRecovered;
		[SerializeField] private NWidgetPowerVolume _widgetPowerLost;
		[SerializeField] private BaseShowHideAnimationWidget[] _showHideAnimationWidgets;
		[SerializeField] private WidgetAlphaAnimationWidget _warpCellItemAlphaAnimationWidget;
		[SerializeField] private WidgetAlphaAnimationWidget _decorAlphaAnimationWidget;
		[SerializeField] private GameObject _dragScrollViewGameObject;
		[SerializeField] private BoxCollider _infoBtnBoxCollider;
		[SerializeField] private float _showAnimationTime = 0.5f;
		[SerializeField] private Ease _showAnimationEase = Ease.InOutQuad;
		[SerializeField] private float _hideAnimationDelay = 0.4f;
		[SerializeField] private float _hideAnimationTime = 0.5f;
		[SerializeField] private Ease _hideAnimationEase = Ease.InOutQuad;
		/// <summary>
		/// Set by Back and cleared at the end of every OnDeactivated; while it is true,
		/// deactivation leaves the GameObject active, and the cell fade-out's completion callback
		/// disables it and raises OnHideAnimationFinished.
		/// </summary>
		private bool isBackButtonTriggered;

		/// <summary>
		/// Raised from each show/hide widget's Hide callback, so with three widgets it fires three
		/// times per hide.
		/// </summary>
		public event Action OnContentHideAnimationFinished;
		public event Action OnHideAnimationFinished;
		/// <summary>
		/// Starts with an empty delegate, so OnShowRepairWorkshopRequested can invoke it without a
		/// null check.
		/// </summary>
		public event Action ShowRepairWorkshopRequested = delegate { };

		public event Action<WarpBeaconCellContentView> OnWantToHide;

		protected override void OnInitialized()
		{
			_viewWarpBeaconCell.Initialize(ViewModel.ViewModelCell);
			_viewWarpBeaconCellContent.Initialize(ViewModel.ViewModelCellContent);

			// The view starts hidden; ActivatedAnimation makes it active on show.
			gameObject.SetActive(false);
		}

		protected override void OnActivated(bool instantly)
		{
			// reset view in case of showing after hiding w/o being hidden instantly
			if (gameObject.activeInHierarchy)
			{
				// A hide that was still fading is finished here, so listeners get its completion
				// before the view is rebuilt.
				OnHideAnimationFinished.SafeInvoke();
				gameObject.SetActive(false);
			}

			_viewWarpBeaconCell.Activate();
			_viewWarpBeaconCellContent.Activate();
			_viewWarpBeaconCellContent.Refresh(true, true);

			_viewWarpBeaconCellContent.CircleBlue.rotation = ViewModel.ViewParams.CircleBlueRotation;
			_viewWarpBeaconCellContent.CirclePurple.rotation = ViewModel.ViewParams.CirclePurpleRotation;

			// The info button collider and the drag scroll are live only while the view is active;
			// OnDeactivated turns both off again.
			_infoBtnBoxCollider.enabled = true;

			_dragScrollViewGameObject.SetActive(true);

			ActivatedAnimation();

			// The params constructor never sets SetupImmediately, so unless a caller assigns it,
			// every activation starts the cell following the content.
			if (!ViewModel.ViewParams.SetupImmediately)
			{
				StartCoroutine(FollowCoroutine());
			}
		}

		protected override void OnDeactivated(bool instantly)
		{
			_viewWarpBeaconCell.Deactivate(false);
			_viewWarpBeaconCellContent.Deactivate(false);

			_infoBtnBoxCollider.enabled = false;

			_dragScrollViewGameObject.SetActive(false);

			// This starts the delayed fade-outs; their callbacks may run after the flag below has
			// been cleared.
			DeactivatedAnimation();

			// if animation was performed off the backbutton then we wait for the animation to go through
			// before executing OnHideAnimationFinished and disabling the gameobject, on instant execute right away
			if (!isBackButtonTriggered)
			{
				OnHideAnimationFinished.SafeInvoke();
				gameObject.SetActive(false);
			}

			isBackButtonTriggered = false;
		}

		protected override void OnDeinitialized()
		{
			_viewWarpBeaconCell.Deinitialize();
			_viewWarpBeaconCellContent.Deinitialize();
		}

		protected override void OnSetup(bool immediateSetup)
		{
			// Rebuilds the table from the lists that the view model's RefreshUnits fills.
			RefreshWidgetList();
		}

		protected override void Subscribe()
		{
			// Replaces the header's back handler rather than adding to it; Unsubscribe sets it to
			// null.
			QUATELORSystem.Instance.HeaderWidget.BackDelegate = new EventDelegate(BackBtnPressed);
			_viewWarpBeaconCellContent.OnInfoRequested += OnCellInfoButtonClicked;
			_viewWarpBeaconCellContent.ShowRepairWorkshopRequested += OnShowRepairWorkshopRequested;

			// AddIfNotPresent keeps a repeated Subscribe from registering the same click handler
			// twice.
			_helpButton.onClick.AddIfNotPresent(HelpBtnPressed);
			_backButton.onClick.AddIfNotPresent(BackBtnPressed);
			_reportButton.onClick.AddIfNotPresent(ReportBtnPressed);

			ViewModel.OnUnitsMovedLostChanged += UnitsMoveLostChanged;
			ViewModel.ViewModelCellContent.OnRepairWorkshopFreeSpaceChanged += RepairWorkshopFreeSpaceChanged;

			// A change to the warp slot queue closes this view through Back.
			ViewModel.OnContentMoved += ContentMoved;
		}

		protected override void Unsubscribe()
		{
			QUATELORSystem.Instance.HeaderWidget.BackDelegate = null;
			_viewWarpBeaconCellContent.OnInfoRequested -= OnCellInfoButtonClicked;
			_viewWarpBeaconCellContent.ShowRepairWorkshopRequested -= OnShowRepairWorkshopRequested;

			_helpButton.onClick.RemoveIfPresent(HelpBtnPressed);
			_backButton.onClick.RemoveIfPresent(BackBtnPressed);
			_reportButton.onClick.RemoveIfPresent(ReportBtnPressed);

			ViewModel.OnUnitsMovedLostChanged -= UnitsMoveLostChanged;
			ViewModel.ViewModelCellContent.OnRepairWorkshopFreeSpaceChanged -= RepairWorkshopFreeSpaceChanged;

			ViewModel.OnContentMoved -= ContentMoved;
		}

		private void ActivatedAnimation()
		{
			if (_showHideAnimationWidgets != null)
			{
				foreach (BaseShowHideAnimationWidget widget in _showHideAnimationWidgets)
					widget.Show();
			}

			// On show the cell item is fully opaque at once, while the decor fades from 0 to 1
			// over _showAnimationTime.
			_warpCellItemAlphaAnimationWidget.SetTo(1f);

			WidgetAlphaAnimationWidget animationWidget = _decorAlphaAnimationWidget;
			animationWidget.Setup(_showAnimationTime, _showAnimationEase);
			animationWidget.SetTo(0f);
			animationWidget.AnimateTo(1f);

			gameObject.SetActive(true);
		}

		/// <summary>
		/// First shifts the cell so the content lands on StartingWorldPosition: with the content at
		/// (3,0,0) and the start at (5,0,0), the cell moves by (2,0,0). Each frame it then adds the
		/// follow-minus-content offset, so the content stays on the followed transform. When that
		/// transform's parent goes inactive, the cell's local position tweens to zero over 0.2 s.
		/// </summary>
		private IEnumerator FollowCoroutine()
		{
			Transform cellTransform = _viewWarpBeaconCell.ViewTrasform;
			Transform contentTransform = _viewWarpBeaconCellContent.ViewTransform;

			// reset cell position so that entire content cell under it was visible (hide "animation end position")
			cellTransform.position += ViewModel.ViewParams.StartingWorldPosition - contentTransform.position;
			Transform followTransform = ViewModel.ViewParams.FollowContentTransform;
			GameObject followTransformParentGameObject = followTransform.parent.gameObject;
			// The loop watches the followed transform's parent, not the transform itself.
			while (followTransformParentGameObject.activeInHierarchy)
			{
				Vector3 delta = followTransform.position - contentTransform.position;
				cellTransform.position += delta;
				yield return null;
			}

			// move cell to local zero point
			DOTween.To(() => cellTransform.localPosition, value => cellTransform.localPosition = value, Vector3.zero, 0.2f)
				.SetEase(Ease.InOutQuad);
		}

		private void DeactivatedAnimation()
		{
			// Unity can start a coroutine only on an active GameObject, hence the check.
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(FollowCoroutine());
			}

			if (_showHideAnimationWidgets != null)
			{
				foreach (BaseShowHideAnimationWidget widget in _showHideAnimationWidgets)
					widget.Hide(() => OnContentHideAnimationFinished.SafeInvoke());
			}

			// The cell item stays opaque for _hideAnimationDelay (0.4 s by default), then fades to
			// 0 over _hideAnimationTime. Its callback hides the view and raises
			// OnHideAnimationFinished, which is how a Back-triggered hide completes.
			WidgetAlphaAnimationWidget alphaAnimationWidget = _warpCellItemAlphaAnimationWidget;
			alphaAnimationWidget.SetTo(1f);
			alphaAnimationWidget.Setup(_hideAnimationTime, _hideAnimationEase, () =>
			{
				StopCoroutine(FollowCoroutine());
				gameObject.SetActive(false);
				OnHideAnimationFinished.SafeInvoke();
			});
			alphaAnimationWidget.AnimateTo(0f, _hideAnimationDelay);

			// The decor fades on the same timing but has no completion callback.
			WidgetAlphaAnimationWidget decorAnimationWidget = _decorAlphaAnimationWidget;
			decorAnimationWidget.Setup(_hideAnimationTime, _hideAnimationEase);
			decorAnimationWidget.SetTo(1f);
			decorAnimationWidget.AnimateTo(0f, _hideAnimationDelay);
		}

		private void OnCellInfoButtonClicked(WarpBeaconCellContentViewModel viewModel, WarpBeaconCellContentView view, Transform t)
		{
			BackBtnPressed();
		}

		private void OnShowRepairWorkshopRequested()
		{
			ShowRepairWorkshopRequested();
		}

		private void ContentMoved()
		{
			Back();
		}

		private void RepairWorkshopFreeSpaceChanged()
		{
			// Not refreshing table because of updating status
			// in that case app will not update state if returning from repair bay
			if (ViewModel.ViewModelCellContent.IsUsed)
				return;

			RefreshWidgetList();
		}

		private void UnitsMoveLostChanged()
		{
			RefreshWidgetList();
		}

		private void RefreshWidgetList()
		{
			_widgetShipList.Setup(ViewModel.MovedUnits, ViewModel.LostUnits);
			// Runs through the application's coroutine manager with this view as owner.
			MainApplication.Instance.CoroutineManager.StartCoroutine(this, UpdateWidgets());
		}

		/// <summary>
		/// Waits 0.2 s before filling the power widgets. Labels use the "destroyed"/"moved" texts
		/// once the contents are used and the "will be" texts before. The help container shows only
		/// when the contents cannot warp completely.
		/// </summary>
		private IEnumerator UpdateWidgets()
		{
			yield return new CoroutineSystemWaitForSeconds(0.2f);

			bool used = ViewModel.ViewModelCellContent.IsUsed;
			_widgetPowerLost.SetupLongValue(ViewModel.UnitPowerLost, null, used ? NLocaleSystem.GetString("twc_destroyed") : NLocaleSystem.GetString("twc_willbe_destroyed"));
			_widgetPowerRecovered.SetupLongValue(ViewModel.UnitPowerMoved, null, used ? NLocaleSystem.GetString("twc_moved") : NLocaleSystem.GetString("twc_willbe_moved"));

			_containerHelpInfo.gameObject.SetActive(!ViewModel.ViewModelCellContent.CanWarpCompletely);
		}

		private void BackBtnPressed()
		{
			Back();
		}

		private void Back()
		{
			// The flag is set before OnWantToHide is raised, so a deactivation triggered from that
			// handler waits for the fade-out instead of hiding at once.
			isBackButtonTriggered = true;
			OnWantToHide.SafeInvoke(_viewWarpBeaconCellContent);
		}

		private void OnCellInfoButtonClicked(WarpBeaconCellContentViewModel obj, Transform contentTransform)
		{
			BackBtnPressed();
		}

		private void HelpBtnPressed()
		{
		}

		private void ReportBtnPressed()
		{
			// Takes the battle reports whose FlightId matches this slot's flight and opens the
			// newest by TimeCreatedUTC; if there is none, a message dialog with an empty title is
			// shown instead.
			var battleReports = GameClient.Instance.ReportStore.Reports
				.OfType<BattleReport>()
				.Where(z => z.FlightId == ViewModel.WarpSlotContents.FlightId)
				.ToList();

			BattleReport lastCreatedBattleReport = battleReports
				.OrderByDescending(z => z.TimeCreatedUTC)
				.FirstOrDefault();

			if (lastCreatedBattleReport != null)
			{
				QUATELORSystem.Instance.ShowScreen(QUATELOR.Screens.ScreenType.Report, new NReportScreenParameters(-1, lastCreatedBattleReport));
			}
			else
			{
				MainApplication.Instance.DialogManager.Show(QUATELOR.Deprecated.Dialogs.QUATELORDialogType.Message,
					new DialogMessage.MessageDialogParameters(string.Empty,
										  NLocaleSystem.GetString("messagedialog_twc_noreport"),
										  NLocaleSystem.GetString("Common_OkBtn")));
			}
		}
	}
}
