/*
 * Drives the local-map HUD: once activated it finds the base LocalMapGameMode, builds a title
 * label and a process indicator for each building visual, and sets up the building menu, quest,
 * rank and buff panels. Building taps arrive through the camera viewport's focus events.
 * ShowBuildingMenu first tries quick actions (collect finished production, research or repairs, or
 * a free speed-up) and opens the menu only when none applies. ScreenUpdate runs two countdown
 * fields that fade the label titles out after the map drag stops and back in after a drag lasts
 * long enough. Hiding or destroying the screen deinitializes the menu and drops the viewport
 * subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Client.Wrappers.Tutorial;
using Core;
using Core.Resources.Dynamic;
using DG.Tweening;
using Facebook.Unity;
using Game;
using Game.Common.Modes;
using Game.LocalMode;
using Game.LocalMode.Behaviour.Buildings;
using Game.LocalMode.Helpers;
using QUATELOR;
using QUATELOR.Common.Helpers;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Navigation;
using UI.NWidgets.NMisc;
using QUATELOR.Screens;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using UI.Helpers;
using UI.NWidgets.NMisc;
using UnityEngine;
using EventType = SA.Shared.Logic.Parameters.EventType;

namespace UI.NScreens.NLocalMapScreen
{
	public class BaseScreen : QUATELORScreen,
		IFunctionOwner, IScreenRouteOwner
	{
		[SerializeField]
		private BaseScreenQuestsPanel _questsPanel;
		[SerializeField]
		private NUserRangPanel userRangPanel;
		[SerializeField]
		private GameObject _buffPanel;
		[SerializeField]
		private float _settingLabelTitlesShowTime = 0.25f;
		[SerializeField]
		private float _settingLabelTitlesHideTime = 0.25f;
		/// <summary>
		/// Seconds after a drag ends before the hide countdown for label titles runs out.
		/// </summary>
		[SerializeField]
		private float _settingsTimeWithoutUserInputBeforeUserCountsAsInactive = 0.7f;
		/// <summary>
		/// Seconds of the show countdown started when a drag begins; when it runs out, titles may
		/// reappear on the next active frame.
		/// </summary>
		[SerializeField]
		private float _settingsActiveTimeBeforeLabelsShow = 2.5f;
		[SerializeField]
		private float _settingsInactiveTimeBeforeLabelsHide = 0.3f;
		/// <summary>
		/// Read by OnEnable to pick the starting visibility of the label titles.
		/// </summary>
		[SerializeField]
		private bool _settingShowLabelTitlesOnEnable = true;
		/// <summary>
		/// Faded to 0 when the building menu opens and back to 1 when it closes.
		/// </summary>
		public MultipleTargetsAlphaAnimationWidget _contentHideAnimationWidget;
		public RefreshablePanel[] refreshablePanels;
		public BuildingMenuView BuildingMenu;
		public GameObject BuildingLabels;
		public UIButton ButtonCheat;

		/// <summary>
		/// Stays null until ActivateContents finds the base game mode; UnsubscribeMenu checks for
		/// this.
		/// </summary>
		private LocalMapGameMode _localMap;
		/// <summary>
		/// Filled once by InitLabels and searched by GetBuildingHudLabel, which matches on each
		/// label's GameObject name.
		/// </summary>
		private List<BuildingHudLabelSystemUI> _buildingsUIs = new List<BuildingHudLabelSystemUI>();
		private WidgetAlphaAnimationWidget _buildingLabelTitleAndLevelsAlphaWidget;
		private WidgetsAlphaAnimationWidget _buildingLabelTitlesAlphaWidget;
		private WidgetAlphaAnimationWidget _buildingLabelBubblesAlphaWidget;
		private PanelAlphaAnimationWidget _buildingLabelsAlphaWidget;
		/// <summary>
		/// Makes InitLabels run once per screen instance, so activating the screen again does not
		/// create duplicate labels or points of interest.
		/// </summary>
		private bool _buildingLabelsInitialized;
		/// <summary>
		/// Negative means no countdown is running; a positive value is the seconds left before the
		/// titles fade out.
		/// </summary>
		private float _timeUserNeedsToStayInactiveUntilLabelTitlesHide = -1f;
		/// <summary>
		/// Same convention: -1 means idle, a positive value is the seconds of drag still needed
		/// before titles may show.
		/// </summary>
		private float _timeUserNeedsToStayActiveUntilLabelTitlesShowUp = -1f;
		private bool _showLabelTitlesOnNextInput;
		/// <summary>
		/// Backing field for IsUserActive; SetLabelTitlesVisibility writes it directly so that the
		/// setter always runs its branch.
		/// </summary>
		private bool _isUserActive;

		public override ScreenType ScreenType
		{
			get
			{
				return ScreenType.Base;
			}
		}

		/// <summary>
		/// Created lazily as a child of BuildingLabels on first access; InitLabels parents the
		/// process indicators under it.
		/// </summary>
		public WidgetAlphaAnimationWidget BuildingLabelBubblesAlphaWidget
		{
			get
			{
				return _buildingLabelBubblesAlphaWidget ?? (_buildingLabelBubblesAlphaWidget = NGUITools.AddChild<WidgetAlphaAnimationWidget>(BuildingLabels));
			}
		}

		/// <summary>
		/// Added to the BuildingLabels object itself, so its alpha fades the whole label layer
		/// (titles and bubbles) at once.
		/// </summary>
		public PanelAlphaAnimationWidget BuildingLabelsAlphaWidget
		{
			get
			{
				return _buildingLabelsAlphaWidget ?? (_buildingLabelsAlphaWidget = BuildingLabels.AddComponent<PanelAlphaAnimationWidget>());
			}
		}

		/// <summary>
		/// Lazily created child of BuildingLabels that holds every title label; the inactivity
		/// timers in ScreenUpdate fade it.
		/// </summary>
		public WidgetsAlphaAnimationWidget BuildingLabelTitlesAlphaWidget
		{
			get
			{
				return _buildingLabelTitlesAlphaWidget ?? (_buildingLabelTitlesAlphaWidget = NGUITools.AddChild<WidgetsAlphaAnimationWidget>(BuildingLabels));
			}
		}

		/// <summary>
		/// Returns null when no rank panel is assigned, so callers must handle a missing pivot.
		/// </summary>
		public Transform PowerIconPivot
		{
			get
			{
				return userRangPanel != null ? userRangPanel.PowerPivot : null;
			}
		}

		/// <summary>
		/// Sits on the same GameObject as the titles widget but is a separate fader with a 0.25
		/// second linear setup, used when the building menu opens and closes.
		/// </summary>
		public WidgetAlphaAnimationWidget BuildingLabelTitleAndLevelsAlphaWidget
		{
			get
			{
				if (_buildingLabelTitleAndLevelsAlphaWidget != null)
				{
					return _buildingLabelTitleAndLevelsAlphaWidget;
				}
				_buildingLabelTitleAndLevelsAlphaWidget = BuildingLabelTitlesAlphaWidget.gameObject.AddComponent<WidgetAlphaAnimationWidget>();
				_buildingLabelTitleAndLevelsAlphaWidget.Setup(0.25f, Ease.Linear);
				return _buildingLabelTitleAndLevelsAlphaWidget;
			}
		}

		/// <summary>
		/// The title and level restore runs only if the menu was actually open, which mirrors
		/// ShowBuildingMenu hiding them only when it was closed.
		/// </summary>
		public void HideBuildingMenu(bool instant, bool showLabels = true, bool showQuests = true)
		{
			if (BuildingMenu.IsShown)
			{
				SetLabelTitlesAndLevelsVisibility(true, false);
				SetLabelTitlesVisibility(false, false, true);
			}
			if (showLabels)
			{
				ShowAllLabels();
			}
			BuildingMenu.Deactivate(instant);
			if (showQuests)
			{
				ShowQuestPanel();
			}
			// Restores the content that ShowBuildingMenu faded to 0.
			_contentHideAnimationWidget.AnimateTo(1f, 0f);
		}

		public void NQuestsListButtonHandler()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.Quests, new BaseScreenParameters());
		}

		public void ShowCheats()
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.Cheats, new BaseScreenParameters());
		}

		/// <summary>
		/// Linear search by GameObject name, which InitLabels sets to the building name; returns
		/// null for StarGate, which gets no label, and for unknown names.
		/// </summary>
		public BuildingHudLabelSystemUI GetBuildingHudLabel(string buildName)
		{
			for (int i = 0; i < _buildingsUIs.Count; i++)
			{
				if (_buildingsUIs[i].name == buildName)
				{
					return _buildingsUIs[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Snaps alpha instead of animating when asked to, or when UI animation is globally off.
		/// </summary>
		public void HideAllLabels(bool instant = false)
		{
			if (!instant && QUATELORHelper.AnimateUI)
			{
				BuildingLabelsAlphaWidget.AnimateTo(0f, 0.1f);
				return;
			}
			BuildingLabelsAlphaWidget.SetTo(0f);
		}

		private void ShowAllLabels(bool instant = false)
		{
			if (!instant && QUATELORHelper.AnimateUI)
			{
				BuildingLabelsAlphaWidget.AnimateTo(1f, 0.1f);
				return;
			}
			BuildingLabelsAlphaWidget.SetTo(1f);
		}

		/// <summary>
		/// The order matters: an event hologram opens the events screen (except during the
		/// tutorial) and stops. Then the three collection attempts short-circuit, so the first
		/// success wins. Then the free speed-ups. The menu opens only if none of these acted. With
		/// showBuildingMenu false and no quick action, nothing changes.
		/// </summary>
		public void ShowBuildingMenu(BuildingVisual buildingVisual, bool showBuildingMenu)
		{
			if (buildingVisual.BuildingEnum == BuildingVisualType.EventHologram)
			{
				if (!TutorialHelper.IsInTutorialMode)
				{
					ShowUIScreen.ShowEventsScreen();
				}
				return;
			}
			if (TryCompleteProductionProcess(buildingVisual) || TryCompleteResearchProcess(buildingVisual) || TryCompleteRepairProcess(buildingVisual))
			{
				return;
			}
			if (TryFreeConstructionProcess(buildingVisual) || TryFreeResearchProcess(buildingVisual))
			{
				return;
			}
			if (!BuildingMenu.IsShown && showBuildingMenu)
			{
				SetLabelTitlesAndLevelsVisibility(false, false);
				SetLabelTitlesVisibility(false, false, true);
			}
			if (showBuildingMenu)
			{
				HideAllLabels();
				BuildingMenu.Activate(new BuildingMenuViewParams(buildingVisual, false), false);
				HideQuestPanel(false);
				_contentHideAnimationWidget.AnimateTo(0f, 0f);
			}
		}

		/// <summary>
		/// Looks up the construction by the visual's enum name. It rounds the remaining time up to
		/// whole seconds (12.2 s becomes 13) and asks the speed-up parameters whether that time is
		/// free. If so, it enqueues a speed-up whose failure is ignored and reports the tap as
		/// handled.
		/// </summary>
		private bool TryFreeConstructionProcess(BuildingVisual buildingVisual)
		{
			Construction construction = UserPlanet.BuildingsModule.GetConstruction(buildingVisual.BuildingEnum.ToString());
			if (construction == null)
			{
				return false;
			}
			if (GameParams.Instance.SpeedUpParams.CanTimeCostFree(SpeedUpParams.Sufs.Free.ToString(), (int)Math.Ceiling(construction.RemainingTime.TotalSeconds)))
			{
				GameClient.Instance.Commander.EnqueueCommand(new SpeedUpCmd
				{
					TimelineProcessId = construction.TimelineId,
					TypeSpeedUp = construction.SpeedUpType.ToString()
				}, CommandFailBehaviour.IgnoreAny, null, null);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies only to buildings whose parameters mark them as TechDeveloper. The loop stops at
		/// the first null entry. Only the first incomplete research whose rounded-up remaining time
		/// is free gets a speed-up, and that ends the scan.
		/// </summary>
		private bool TryFreeResearchProcess(BuildingVisual buildingVisual)
		{
			Building building = UserPlanet.BuildingsModule.GetBuilding(buildingVisual.BuildingName);
			if (building == null || building.Params == null || building.Params.Specialization != BuildingParams.SpecializationType.TechDeveloper)
			{
				return false;
			}
			ICollection<Research> entities = UserPlanet.ResearchesBuilding.Entities;
			if (entities != null && entities.Count != 0)
			{
				using (IEnumerator<Research> enumerator = entities.GetEnumerator())
				{
					while (enumerator.MoveNext() && enumerator.Current != null)
					{
						Research research = enumerator.Current;
						if (!research.IsComplete && GameParams.Instance.SpeedUpParams.CanTimeCostFree(SpeedUpParams.Sufs.Free.ToString(), (int)Math.Ceiling(research.RemainingTime.TotalSeconds)))
						{
							GameClient.Instance.Commander.EnqueueCommand(new SpeedUpCmd
							{
								TimelineProcessId = research.TimelineId,
								TypeSpeedUp = research.SpeedUpType.ToString()
							}, CommandFailBehaviour.IgnoreAny, delegate(VoidResult result)
							{
								// After the speed-up succeeds, completed researches are applied to
								// the user's technologies.
								UserPlanet.User.Technologies.ApplyCompletedResearches();
							}, null);
							return true;
						}
					}
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Handles only Spaceport and CyberPlant. If GetCompleteProduction has finished data for
		/// the matching specialization, it enqueues the completion and plays the trail effect from
		/// the building.
		/// </summary>
		private bool TryCompleteProductionProcess(BuildingVisual buildingVisual)
		{
			if (buildingVisual.BuildingEnum != BuildingVisualType.Spaceport && buildingVisual.BuildingEnum != BuildingVisualType.CyberPlant)
			{
				return false;
			}
			// A spaceport collects the ships of the unit manufacturer, the cyber plant its defence.
			BuildingParams.SpecializationType specializationType = (buildingVisual.BuildingEnum == BuildingVisualType.Spaceport) ? BuildingParams.SpecializationType.UnitManufacturer : BuildingParams.SpecializationType.CyberPlant;
			UnitProduction data = UserPlanet.UnitProductionBuildings.GetCompleteProduction(specializationType).Data;
			if (data != null)
			{
				// The completion type must match the specialization: ship production for the unit
				// manufacturer, defence production for the cyber plant.
				ApplicableEntityType applicableEntityType = (specializationType == BuildingParams.SpecializationType.UnitManufacturer) ? ApplicableEntityType.UnitProduction : ApplicableEntityType.DefenceUnitProduction;
				// CancelOnFirstSideError differs from the IgnoreAny used for speed-ups.
				GameClient.Instance.Commander.EnqueueCommand(new ApplyEntityCompletion(applicableEntityType), CommandFailBehaviour.CancelOnFirstSideError, null, null);
				Core.MainApplication.Instance.QUATELORSystem.TrailEffectSystem.PlayPowerFromLocalMap(buildingVisual.transform, 10);
				return true;
			}
			return false;
		}

		private bool TryCompleteResearchProcess(BuildingVisual buildingVisual)
		{
			if (buildingVisual.BuildingEnum != BuildingVisualType.ScienceBlock)
			{
				return false;
			}
			// Only the ScienceBlock collects, and only when the helper reports at least one
			// completed research for the user.
			if (BuildingUIHelper.HasCompletedResearches(UserPlanet.User))
			{
				GameClient.Instance.Commander.EnqueueCommand(new ApplyEntityCompletion(ApplicableEntityType.Research), CommandFailBehaviour.CancelOnFirstSideError, null, null);
				Core.MainApplication.Instance.QUATELORSystem.TrailEffectSystem.PlayPowerFromLocalMap(buildingVisual.transform, 10);
				return true;
			}
			return false;
		}

		private bool TryCompleteRepairProcess(BuildingVisual buildingVisual)
		{
			if (buildingVisual.BuildingEnum != BuildingVisualType.TWC)
			{
				return false;
			}
			// A repair is ready to collect only when it is complete and no longer active; one such
			// entry is enough to send the completion command.
			UnitRepair unitRepair = UserPlanet.UnitRepairs.FirstOrDefault((UnitRepair q) => !q.IsActive && q.IsComplete);
			if (unitRepair != null)
			{
				GameClient.Instance.Commander.EnqueueCommand(new ApplyEntityCompletion(ApplicableEntityType.UnitRepair), CommandFailBehaviour.CancelOnFirstSideError, null, null);
				Core.MainApplication.Instance.QUATELORSystem.TrailEffectSystem.PlayPowerFromLocalMap(buildingVisual.transform, 10);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Used as the focus-lost handler. It unsubscribes first, so no focus events reach this
		/// screen until SubscribeMenu is called again.
		/// </summary>
		public void HideBuildingMenu()
		{
			UnsubscribeMenu();
			HideBuildingMenu(false, true, true);
		}

		/// <summary>
		/// Needs _localMap, so it is valid only after ActivateContents has found the game mode.
		/// </summary>
		public void SubscribeMenu()
		{
			_localMap.LocalMapCameraViewport.OnFocused.Subscribe(FocusedOnBuilding);
			_localMap.LocalMapCameraViewport.OnFocusLost.Subscribe(FocusOnBuildingLost);
		}

		public void UnsubscribeMenu()
		{
			if (_localMap == null || _localMap.LocalMapCameraViewport == null)
			{
				return;
			}
			_localMap.LocalMapCameraViewport.OnFocused.Del(FocusedOnBuilding);
			_localMap.LocalMapCameraViewport.OnFocusLost.Del(FocusOnBuildingLost);
		}

		public void ShowBuffsPanel()
		{
			_buffPanel.SetActive(true);
		}

		public void HideBuffsPanel()
		{
			_buffPanel.SetActive(false);
		}

		public void ShowUserRangPanel()
		{
			userRangPanel.gameObject.SetActive(true);
		}

		public void HideUserRangPanel()
		{
			userRangPanel.gameObject.SetActive(false);
		}

		private void ShowQuestPanel(bool instant = false)
		{
			_questsPanel.Show(instant);
		}

		public void HideQuestPanel(bool instant)
		{
			_questsPanel.Hide(instant);
		}

		/// <summary>
		/// These handlers feed IsUserActive, which drives the title fade timers. Each call adds the
		/// handlers again, so calls should pair with Unsubscribe.
		/// </summary>
		public void Subscribe(LocalMapGameMode localMapGameMode)
		{
			base.OnEnable();
			if (localMapGameMode == null || localMapGameMode.LocalMapCameraViewport == null)
			{
				return;
			}
			localMapGameMode.LocalMapCameraViewport.OnTouchMoveStart += TouchMoveStarted;
			localMapGameMode.LocalMapCameraViewport.OnTouchMoveEnd += TouchMoveEnded;
		}

		public void Unsubscribe(LocalMapGameMode localMapGameMode)
		{
			if (!(localMapGameMode == null) && !(localMapGameMode.LocalMapCameraViewport == null))
			{
				localMapGameMode.LocalMapCameraViewport.OnTouchMoveStart -= TouchMoveStarted;
				localMapGameMode.LocalMapCameraViewport.OnTouchMoveEnd -= TouchMoveEnded;
			}
		}

		protected override void ScreenAwake()
		{
			base.ScreenAwake();
		}

		protected override void ScreenShowStarted()
		{
			base.ScreenShowStarted();
			// Labels become fully visible at once at the start of every show, reversing the
			// instant hide done when the previous hide finished.
			ShowAllLabels(true);
		}

		protected override void ScreenDestroy()
		{
			// The menu is torn down before the quests panel and before the base destroy logic
			// runs.
			UninitBuildingMenu();
			if (_questsPanel != null)
			{
				_questsPanel.UnInit();
			}
			base.ScreenDestroy();
		}

		protected override void ScreenHideFinished()
		{
			base.ScreenHideFinished();
			// Assumes a rank panel is assigned; unlike ActivateContents, this call does not check
			// for null.
			userRangPanel.Uninit();
			HideAllLabels(true);
			Uninit();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// Titles and levels appear instantly. The titles follow the setting, and their timers
			// reset as the user counts as inactive.
			SetLabelTitlesAndLevelsVisibility(true, true);
			SetLabelTitlesVisibility(_settingShowLabelTitlesOnEnable, false, true);
		}

		/// <summary>
		/// State machine for title fading. A countdown counts as running while its value is at
		/// least zero within a tiny tolerance, so the idle value -1 is skipped and a value near
		/// zero still expires.
		/// </summary>
		protected override void ScreenUpdate()
		{
			base.ScreenUpdate();
			if (_timeUserNeedsToStayInactiveUntilLabelTitlesHide + 1.1920929E-07f >= 0f)
			{
				// During the tutorial the whole rest of the update is skipped while a hide
				// countdown runs, so titles stay visible.
				if (TutorialHelper.IsInTutorialMode)
				{
					return;
				}
				// Example: a drag ends and the timer becomes 0.7. At 60 frames per second it loses
				// about 0.0167 each frame and expires after roughly 42 frames.
				_timeUserNeedsToStayInactiveUntilLabelTitlesHide -= Time.deltaTime;
				if (_timeUserNeedsToStayInactiveUntilLabelTitlesHide < 1.1920929E-07f)
				{
					BuildingLabelTitlesAlphaWidget.Setup(_settingLabelTitlesHideTime, Ease.Linear);
					BuildingLabelTitlesAlphaWidget.AnimateTo(0f, _settingsInactiveTimeBeforeLabelsHide);
					// Hiding cancels any pending show, so a drag that began before the hide has to
					// start its countdown again.
					_timeUserNeedsToStayActiveUntilLabelTitlesShowUp = -1f;
					_showLabelTitlesOnNextInput = false;
				}
			}
			if (_timeUserNeedsToStayActiveUntilLabelTitlesShowUp + 1.1920929E-07f >= 0f)
			{
				_timeUserNeedsToStayActiveUntilLabelTitlesShowUp -= Time.deltaTime;
				if (_timeUserNeedsToStayActiveUntilLabelTitlesShowUp < 1.1920929E-07f)
				{
					_showLabelTitlesOnNextInput = true;
				}
			}
			// Titles show only while the user is still dragging once the show countdown has
			// expired. Showing cancels any pending hide.
			if (IsUserActive && _showLabelTitlesOnNextInput)
			{
				BuildingLabelTitlesAlphaWidget.Setup(_settingLabelTitlesShowTime, Ease.Linear);
				BuildingLabelTitlesAlphaWidget.AnimateTo(1f, 0f);
				_timeUserNeedsToStayInactiveUntilLabelTitlesHide = -1f;
				_showLabelTitlesOnNextInput = false;
			}
		}

		protected override IEnumerator HideCoroutine()
		{
			// The menu is deinitialized before the base hide sequence starts.
			UninitBuildingMenu();
			yield return base.StartCoroutine(base.HideCoroutine());
		}

		protected override void ActivateContents(AbstractScreenParameters parameters)
		{
			base.ActivateContents(parameters);
			// If the base mode is not found, the method returns early and the labels, menu and
			// panels stay uninitialized.
			_localMap = MainApplication.Instance.GetScene<GameSceneManager>()?.GetMode<LocalMapGameMode>(GameModeType.Base);
			if (_localMap == null)
			{
				return;
			}
			ShowQuestPanel(true);
			Init();
			if (_questsPanel != null)
			{
				_questsPanel.Init();
			}
			UpdatePanels();
			// InitLabels and InitBuildingMenu both read _localMap, so they must run after the
			// lookup above.
			InitLabels();
			InitBuildingMenu();
			if (userRangPanel != null)
			{
				ShowUserRangPanel();
				userRangPanel.Init();
			}
			User user = GameClient.Instance?.User;
			// Buffs show only for a user who has no tutorial bookmark.
			if (user != null && user.TutorialSystem.TutorialBookmark == null)
			{
				ShowBuffsPanel();
			}
			ButtonCheat.gameObject.SetActive(false);
			if (LocalMapModeHelper.ReinitListenersAfterSoftRelaunch)
			{
				LocalMapModeHelper.ReinitListenersAfterSoftRelaunch = false;
			}
		}

		protected override void SetupRouting()
		{
			base.SetupRouting();
			// Add-or-replace keeps each key bound to the current button, so a repeated setup does
			// not fail on an existing key.
			if (!FunctionRouteButtons.ContainsKey(ButtonFunctionTypes.ShowClaim))
			{
				FunctionRouteButtons.Add(ButtonFunctionTypes.ShowClaim, _questsPanel.ButtonClaim);
			}
			else
			{
				FunctionRouteButtons[ButtonFunctionTypes.ShowClaim] = _questsPanel.ButtonClaim;
			}
			// The header's big home button becomes the route to the global map.
			UIButton homeButtonBig = QUATELORSystem.Instance.HeaderWidget.HomeButtonBig;
			ScreenWithExtraInfo key = new ScreenWithExtraInfo(ScreenType.GlobalMap);
			if (!ScreenRouteButtons.ContainsKey(key))
			{
				ScreenRouteButtons.Add(key, homeButtonBig);
			}
			else
			{
				ScreenRouteButtons[key] = homeButtonBig;
			}
			FinishedSetupRouting();
		}

		private void UpdatePanels()
		{
			// Unassigned entries are skipped with a warning, so one missing panel does not stop
			// the others from refreshing.
			foreach (RefreshablePanel refreshablePanel in refreshablePanels)
			{
				if (refreshablePanel != null)
				{
					refreshablePanel.RefreshPanel();
				}
				else
				{
					Debug.LogWarning("Panel is not assigned to the base screen in Editor");
				}
			}
		}

		private void InitLabels()
		{
			if (_buildingLabelsInitialized)
			{
				return;
			}
			MainResources mainResources = MainApplication.Instance.MainResources;
			GameObject titlesParent = BuildingLabelTitlesAlphaWidget.gameObject;
			GameObject bubblesParent = BuildingLabelBubblesAlphaWidget.gameObject;
			// One pool object per screen, parented to it, is shared by every process indicator
			// created below.
			GameObject poolObject = new GameObject("LocalModeTimelineViewsPool");
			poolObject.transform.parent = base.transform;
			LocalModeTimelineViewsPool localModeTimelineViewsPool = poolObject.AddComponent<LocalModeTimelineViewsPool>();
			foreach (BuildingVisual item in _localMap.ModeModel.Context.BuildingVisuals)
			{
				// StarGate gets no label, no indicator and no point of interest.
				if (item.BuildingEnum != BuildingVisualType.StarGate)
				{
					BuildingHudLabelSystemUI hudLabel = mainResources.GetAndCreate("QUATELORScreens/Base/Prefab_BuildingLabel").Instance.GetComponent<BuildingHudLabelSystemUI>();
					LocalModeTimelineViewAdapter processIndicator = mainResources.GetAndCreate("QUATELORScreens/Base/Prefab_BaseScreenProcessLabels").Instance.GetComponent<LocalModeTimelineViewAdapter>();
					NGUITools.AddInstanceChild(titlesParent, hudLabel.gameObject);
					// Each title is registered at its current alpha, so the titles widget can fade
					// all of them together.
					BuildingLabelTitlesAlphaWidget.AddWidget(hudLabel.Label, hudLabel.Label.alpha);
					// The building name becomes the GameObject name, and GetBuildingHudLabel
					// relies on this name.
					hudLabel.gameObject.name = item.BuildingName;
					hudLabel.LocalMapGameMode = _localMap;
					hudLabel.BuildingVisual = item;
					hudLabel.gameObject.SetActive(true);
					_buildingsUIs.Add(hudLabel);
					NGUITools.AddInstanceChild(bubblesParent, processIndicator.gameObject);
					processIndicator.transform.gameObject.name = "ProcessIndicator_" + item.BuildingName;
					processIndicator.SetBuildingVisual(item, localModeTimelineViewsPool);
					processIndicator.gameObject.SetActive(true);
					// Every labelled building gets a state-change point of interest keyed by its
					// name and aimed at its indicator. Spaceport, TWC and MissionControlCenter
					// each get one more for their completion event.
					EventPointInterestHelper eventPointInterestHelper = new EventPointInterestHelper
					{
						EventType = EventType.ChangeState,
						Context = item.BuildingName,
						Target = processIndicator.transform
					};
					QUATELORSystem.Instance.AddNewEventPointInterest(eventPointInterestHelper);
					if (item.BuildingEnum == BuildingVisualType.Spaceport)
					{
						eventPointInterestHelper = new EventPointInterestHelper
						{
							EventType = EventType.CompleteProduction,
							Context = "ProductionComplete",
							Target = processIndicator.transform
						};
						QUATELORSystem.Instance.AddNewEventPointInterest(eventPointInterestHelper);
					}
					if (item.BuildingEnum == BuildingVisualType.TWC)
					{
						eventPointInterestHelper = new EventPointInterestHelper
						{
							EventType = EventType.CompleteRepair,
							Context = "RepairComplete",
							Target = processIndicator.transform
						};
						QUATELORSystem.Instance.AddNewEventPointInterest(eventPointInterestHelper);
					}
					if (item.BuildingEnum == BuildingVisualType.MissionControlCenter)
					{
						eventPointInterestHelper = new EventPointInterestHelper
						{
							EventType = EventType.CompleteQuest,
							Context = "MissionControlCenter",
							Target = processIndicator.transform
						};
						QUATELORSystem.Instance.AddNewEventPointInterest(eventPointInterestHelper);
					}
				}
			}
			_buildingLabelsInitialized = true;
		}

		private void InitBuildingMenu()
		{
			// The menu takes its camera and shadow from the game mode, so this runs only after
			// _localMap is set.
			BuildingMenu.LocalMapGameModeRef = _localMap;
			BuildingMenu.BuildingVisualCamera = _localMap.BuildingVisualCamera;
			BuildingMenu.MenuShadow = _localMap.MenuShadow;
			BuildingMenu.Initialize();
		}

		private void UninitBuildingMenu()
		{
			// Deactivates instantly before deinitializing, then drops the focus subscriptions.
			BuildingMenu.Deactivate(true);
			BuildingMenu.Deinitialize();
			UnsubscribeMenu();
		}

		/// <summary>
		/// The setter does nothing when the value is unchanged. Going active starts the show
		/// countdown and cancels a pending hide. Going inactive starts the hide countdown.
		/// </summary>
		private bool IsUserActive
		{
			get
			{
				return _isUserActive;
			}
			set
			{
				if (_isUserActive == value)
				{
					return;
				}
				_isUserActive = value;
				if (_isUserActive)
				{
					// The show countdown starts only when none is running, so repeated drags do
					// not push it back.
					if (_timeUserNeedsToStayActiveUntilLabelTitlesShowUp < 1.1920929E-07f)
					{
						_timeUserNeedsToStayActiveUntilLabelTitlesShowUp = _settingsActiveTimeBeforeLabelsShow;
					}
					// If a hide countdown is pending, the titles widget's current animation is
					// reversed and the countdown is cleared.
					if (_timeUserNeedsToStayInactiveUntilLabelTitlesHide + 1.1920929E-07f > 0f)
					{
						BuildingLabelTitlesAlphaWidget.ReverseAnimation(false);
						_timeUserNeedsToStayInactiveUntilLabelTitlesHide = -1f;
					}
				}
				else
				{
					_timeUserNeedsToStayInactiveUntilLabelTitlesHide = _settingsTimeWithoutUserInputBeforeUserCountsAsInactive;
				}
			}
		}

		private void TouchMoveStarted()
		{
			IsUserActive = true;
		}

		private void TouchMoveEnded()
		{
			IsUserActive = false;
		}

		private void FocusOnBuildingLost()
		{
			HideBuildingMenu();
		}

		private void FocusedOnBuilding(BuildingVisual buildingVisual, bool showBuildingMenu)
		{
			ShowBuildingMenu(buildingVisual, showBuildingMenu);
		}

		private void SetLabelTitlesAndLevelsVisibility(bool isVisible, bool immediately)
		{
			// Snaps alpha when immediate. Otherwise the running animation finishes first, so the
			// new fade starts from a settled value.
			if (immediately)
			{
				BuildingLabelTitleAndLevelsAlphaWidget.SetTo(isVisible ? 1f : 0f);
				return;
			}
			BuildingLabelTitleAndLevelsAlphaWidget.FinishAnimation(false);
			BuildingLabelTitleAndLevelsAlphaWidget.AnimateTo(isVisible ? 1f : 0f, 0f);
		}

		private void SetLabelTitlesVisibility(bool isVisible, bool isUserActive, bool immediately)
		{
			// The tutorial forces titles visible and the user active, whatever the caller passes.
			if (TutorialHelper.IsInTutorialMode)
			{
				isVisible = true;
				isUserActive = true;
			}
			if (immediately)
			{
				BuildingLabelTitlesAlphaWidget.SetTo(isVisible ? 1f : 0f);
			}
			else
			{
				BuildingLabelTitlesAlphaWidget.FinishAnimation(false);
				BuildingLabelTitlesAlphaWidget.AnimateTo(isVisible ? 1f : 0f, 0f);
			}
			// Every call resets both countdowns and the pending-show flag before the activity
			// state is set again.
			_timeUserNeedsToStayInactiveUntilLabelTitlesHide = -1f;
			_timeUserNeedsToStayActiveUntilLabelTitlesShowUp = -1f;
			_showLabelTitlesOnNextInput = false;
			// Setting the field to the opposite value defeats the setter's equality check.
			// Example: isUserActive false makes the field true, so the setter takes its inactive
			// branch and starts the hide countdown. With true, it starts the show countdown.
			_isUserActive = !isUserActive;
			IsUserActive = isUserActive;
		}
	}
}
