/*
 * Drives the floating indicator over one building on the local map. It picks a view state for the
 * building, advances a progress bar and time-left label for the running process, and routes
 * presses on its two buttons. SetBuildingVisual binds the label to a building and must run before
 * activation, because InitBuildingInfo and every state update read BuildingVisual.BuildingName.
 * OnEnable subscribes to tutorial and local-map events and computes the first state, and OnDisable
 * unsubscribes and detaches the button handlers. The state methods set _currentProcess,
 * _currentProcessType and _free, which Update and OnMainButtonPressed then read to show remaining
 * time or offer a free speed-up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Monitors;
using Client.Wrappers.Tutorial;
using Core;
using Core.Utilities.Extensions;
using DG.Tweening;
using Game.LocalMode.Behaviour.Buildings;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NWarpComplexScreen.Views;
using Client.Helpers;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using static SA.Shared.Logic.Parameters.GameParameters.UnitParams;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;
using UI;
using UI.Helpers;
using UnityEngine;

namespace Game.LocalMode.Visual.Labels
{
    public class BuildingUILabel : GameEventsMonoBehaviourMonitor
    {
        /// <summary>
        /// Shows the remaining time of _currentProcess in whole seconds, or the localized free text
        /// once a speed-up costs nothing.
        /// </summary>
        [SerializeField] private UILabel _processTimeLeftLabel;
        [SerializeField] private NProgressBar _processProgressBar;
        [SerializeField] private UISprite _iconSprite;
        [SerializeField] private UIButton _mainButton;
        /// <summary>
        /// Second button over the progress bar; both buttons route to OnMainButtonPressed.
        /// </summary>
        [SerializeField] private UIButton _mainButtonProgressBar;
        /// <summary>
        /// Holds the view-state adapter and receives the UIFollowTarget added in SetBuildingVisual,
        /// so the whole indicator tracks the building.
        /// </summary>
        [SerializeField] private GameObject _containerIndicator;

        private UIFollowTarget _followTarget;
        /// <summary>
        /// Set by InitBuildingInfo from the planet's building list and set to true by
        /// OnBuildingCompleted. While it is false, only the construction or no-building states can
        /// be shown.
        /// </summary>
        private bool _buildingExists;
        /// <summary>
        /// Read from the building's params; it selects the specialization branch used by
        /// UpdateState, OnAnyLocalMapChange and the button handler.
        /// </summary>
        private BuildingParams.SpecializationType _buildingSpecialization;
        
        /// <summary>
        /// The timeline the indicator is tracking; while it is null, Update does nothing. The state
        /// methods set it when they choose a construction, research, production or active repair.
        /// </summary>
        private TimelineEntity _currentProcess;
        /// <summary>
        /// Speed-up category of _currentProcess; it is passed as a string to CanCostFree and to the
        /// speed-up screen.
        /// </summary>
        private SpeedUpParams.Sufs _currentProcessType = SpeedUpParams.Sufs.None;
        
        private BuildingUILabelViewStateControllerAdapter _viewStateControllerAdapter;

        private BuildingUILabelViewStateControllerAdapter ViewStateControllerAdapter
        {
            get
            {
                // The adapter is looked up on the container the first time it is needed and then
                // cached, so GetComponent runs only once.
                return _viewStateControllerAdapter ??
                       (_viewStateControllerAdapter =
                           _containerIndicator.GetComponent<BuildingUILabelViewStateControllerAdapter>());
            }
        }

        private BuildingVisual BuildingVisual { get; set; }
        /// <summary>
        /// True once Update has switched the label to the free text. It stops further time-label
        /// updates until a state method resets it.
        /// </summary>
        private bool _free;
        /// <summary>
        /// The last whole-second count written to the label, so the text is only reformatted when
        /// the displayed second changes.
        /// </summary>
        private uint _cachedTimeLeft;

        private void Activate()
        {
            // Existence and specialization are read first, because UpdateState branches on both.
            InitBuildingInfo();
            UpdateState(immediately: true);
        }

        private void Deactivate()
        {
            Unsubscribe();
        }

        private void Subscribe()
        {
            // Each handler attached here is removed again in Unsubscribe. AnyLocalMapChange is
            // only reachable through the client-side warnings type, hence the cast.
            TutorialHelper.FocusChanged += FocusChanged;
            TutorialHelper.TutorialModeStateChanged += TutorialModeStateChanged;

            ((Client.LogicContext.Warnings.ClientLocalMapWarnings)LogicContext.LocalMapWarnings).AnyLocalMapChange += OnAnyLocalMapChange;
            LogicContext.LocalMapWarnings.BuildingCompletedEvent += OnBuildingCompleted;
            LogicContext.LocalMapWarnings.BuildingStartEvent += OnBuildingStart;
            LogicContext.LocalMapWarnings.BuildingUpgradedEvent += OnBuildingUpgraded;
            LogicContext.LocalMapWarnings.UnitProductionsAppliedEvent += OnUnitProductionsApplied;
        }
        
        private void Unsubscribe()
        {
            TutorialHelper.FocusChanged -= FocusChanged;
            TutorialHelper.TutorialModeStateChanged -= TutorialModeStateChanged;
            
            LogicContext.LocalMapWarnings.UnitProductionsAppliedEvent -= OnUnitProductionsApplied;
            ((Client.LogicContext.Warnings.ClientLocalMapWarnings)LogicContext.LocalMapWarnings).AnyLocalMapChange -= OnAnyLocalMapChange;
            LogicContext.LocalMapWarnings.BuildingCompletedEvent -= OnBuildingCompleted;
            LogicContext.LocalMapWarnings.BuildingStartEvent -= OnBuildingStart;
            LogicContext.LocalMapWarnings.BuildingUpgradedEvent -= OnBuildingUpgraded;
        }

        private void OnEnable()
        {
            // Handlers are attached before the first state is computed, and the same handlers are
            // detached in OnDisable through Deactivate.
            Subscribe();
            Activate();

            // Both buttons share one handler, and OnDisable removes both, so enable and disable
            // cycles stay paired.
            _mainButton.onClick.AddIfNotPresent(OnMainButtonPressed);
            _mainButtonProgressBar.onClick.AddIfNotPresent(OnMainButtonPressed);
        }
        
        private void OnDisable()
        {
            Deactivate();
            
            _mainButton.onClick.RemoveIfPresent(OnMainButtonPressed);
            _mainButtonProgressBar.onClick.RemoveIfPresent(OnMainButtonPressed);
        }

        protected void Update()
        {
            // There is nothing to advance while no process is tracked, for example in the idle or
            // none state, or after a completed repair.
            if (_currentProcess == null) return;

            var timeline = _currentProcess.Timeline;
            // Rounded up, so a process with 12.3 seconds left is shown and checked as 13, and the
            // label never reads 0 while a fraction of a second remains.
            var remaining = (uint)Math.Ceiling(timeline.RemainingTime.TotalSeconds);

            // The bar advances every frame, even after the label has switched to the free text.
            _processProgressBar.SetValueTo(TimelineHelper.ProgressCountedFromOriginalDate(_currentProcess));

            // Once the label shows free, it is left alone until the next state update resets
            // _free.
            if (_free) return;

            if (User.Timelines.CanCostFree(remaining, _currentProcessType.ToString()))
            {
                _processTimeLeftLabel.text = NLocaleSystem.GetString("btn_free");
                _free = true;
            }
            else if (_cachedTimeLeft != remaining)
            {
                // The label is only rewritten when the displayed second changes, for example from
                // 13 to 12, rather than on every frame.
                _cachedTimeLeft = remaining;
                _processTimeLeftLabel.text = UI.Helpers.CommonUIHelpers.ProcessTimeToString(timeline.RemainingTime, false);
            }
        }

        public void SetBuildingVisual(BuildingVisual buildingVisual)
        {
            BuildingVisual = buildingVisual;
            // Stores the back-reference on the visual so the building side can reach this label.
            buildingVisual.BuildingProcessIndicatorLabel = this;

            // The follow component is added only once, so binding to another building reuses it.
            if (_followTarget == null)
            {
                _followTarget = _containerIndicator.AddComponent<UIFollowTarget>();
            }

            // Anchors the indicator to the building's progress indicator, projecting from the
            // local-map camera onto the UI camera.
            _followTarget.Target = BuildingVisual.ProgressIndicator.transform;
            LocalMapGameMode localMapGameMode = MainApplication.Instance.GetGameMode<LocalMapGameMode>();
            _followTarget.GameCamera = localMapGameMode.LocalMapCameraViewport.TargetCamera.GetComponent<Camera>();
            _followTarget.UICamera = UICamera.mainCamera;
            _followTarget.FadeActive = true;
            _followTarget.FadeStartDistance = 0.88f;
            _followTarget.FadeFinalDistance = 1f;
        }

        /// <summary>
        /// Called only for buildings that are not yet built. When no params exist, the label hides
        /// itself, and deactivating the GameObject runs OnDisable, which unsubscribes from all
        /// events.
        /// </summary>
        private bool CheckForParams(string buildingId, Dictionary<string, Dictionary<int, BuildingParams>> allBuildingParams)
        {
            if (!allBuildingParams.ContainsKey(buildingId))
            {
                gameObject.SetActive(false);
                uLogger.Log($"Building visual exists, but no params were found for {buildingId}!", uLogLevel.Error);
                ViewStateControllerAdapter.SetNone(setStateImmediately: true);
                return false;
            }

            return true;
        }

        private void InitBuildingInfo()
        {
            if (BuildingVisual == null)
            {
                uLogger.Log("Error! No building visual set to building UI label!", uLogLevel.Error);
                return;
            }

            // A null result means the building is not on the planet yet. The label still runs and
            // shows either the construction state or the no-building state.
            var building = UserPlanet.GetBuilding(BuildingVisual.BuildingName);
            _buildingExists = building != null;

            var allBuildingParams = GameParams.Instance.Buildings;

            if (!_buildingExists && !CheckForParams(BuildingVisual.BuildingName, allBuildingParams))
            {
                return;
            }

            // The dictionary is keyed by level, and the specialization is read from the first
            // entry it yields.
            _buildingSpecialization = allBuildingParams[BuildingVisual.BuildingName].First().Value.Specialization;
        }

        private void UpdateState(bool immediately = false)
        {
            // Any state change lets the time label update again, even if it was showing the free
            // text.
            _free = false;

            // Each step returns true once it has set a view state. Steps are tried in priority
            // order, so an active construction always wins over specialization activity.
            if (UpdateConstructionState(immediately))
            {
                return;
            }

            // Reached only when no construction is active.
            if (!_buildingExists)
            {
                ViewStateControllerAdapter.SetNoBuilding(immediately);
                return;
            }

            if (UpdateSpecializationState(immediately))
            {
                return;
            }

            // set none state
            ViewStateControllerAdapter.SetNone(immediately);
        }

        private bool UpdateConstructionState(bool immediately)
        {
            _free = false;

            // check is active building construction process
            var construction = UserPlanet.BuildingsModule.GetConstruction(BuildingVisual.BuildingName);
            // When the construction is absent or finished, this returns false and leaves the view
            // untouched, so the caller picks the next state.
            if (construction == null || !construction.IsActive)
            {
                return false;
            }

            // update construction state
            _currentProcess = construction;
            _currentProcessType = SpeedUpParams.Sufs.Buildings;
            ViewStateControllerAdapter.SetConstructionProcess(immediately);

            return true;
        }

        private bool UpdateResearchState(bool immediately)
        {
            _free = false;

            // With no active research, the building shows idle or a completed result. During a
            // tutorial focused on another building, it shows none instead.
            if (!User.Technologies.HasActiveResearch())
            {
                if (TutorialHelper.IsInTutorialMode && TutorialHelper.FocusedBuildingId != BuildingVisual.BuildingName)
                {
                    ViewStateControllerAdapter.SetNone(immediately);
                }
                else
                {
                    var completedResearch = UserPlanet.User.Technologies.CompletedResearch;
                    if (completedResearch == null)
                    {
                        ViewStateControllerAdapter.SetIdle(immediately);
                    }
                    else
                    {
                        // The completed research becomes the tracked process, and passing true
                        // tells the adapter it has finished.
                        _currentProcess = completedResearch;
                        _currentProcessType = SpeedUpParams.Sufs.Tech;
                        ViewStateControllerAdapter.SetResearchProcess(true, completedResearch.Id, immediately);
                    }
                }

                // Every branch without an active research counts as handled, including the none
                // state.
                return true;
            }

            // check is active research process
            var research = User.Technologies.ActiveResearch;
            // HasActiveResearch was true, but the entity is missing or inactive, so this returns
            // false and UpdateState falls back to none.
            if (research == null || !research.IsActive)
            {
                return false;
            }

            // update research state
            _currentProcess = research;
            _currentProcessType = SpeedUpParams.Sufs.Tech;
            ViewStateControllerAdapter.SetResearchProcess(false, research.Id, immediately);

            return true;
        }
        
        private bool UpdateProductionState(bool immediately)
        {
            _free = false;
            
            // Active and completed productions are looked up by the building's specialization.
            var production = UserPlanet.UnitProductionBuildings.GetActiveProduction(_buildingSpecialization).Data;

            if (production == null)
            {
                if (TutorialHelper.IsInTutorialMode && TutorialHelper.FocusedBuildingId != BuildingVisual.BuildingName)
                {
                    ViewStateControllerAdapter.SetNone(immediately);
                }
                else
                {
                    var completedProduction = UserPlanet.UnitProductionBuildings
                        .GetCompleteProduction(_buildingSpecialization).Data;
                    
                    if (completedProduction == null)
                    {
                        // For CyberPlant with no free defense volume, this returns false without
                        // setting a view, so UpdateState and OnAnyLocalMapChange show none instead
                        // of idle.
                        var isDefenseConstructionBuilding =
                            _buildingSpecialization == BuildingParams.SpecializationType.CyberPlant;
                        if (isDefenseConstructionBuilding && !UserPlanetHelper.HasFreeDefenseVolume(UserPlanet))
                        {
                            return false;
                        }
                        
                        ViewStateControllerAdapter.SetIdle(immediately);
                    }
                    else
                    {
                        // The tracked entity is the completed production, and passing true tells
                        // the adapter it has finished.
                        _currentProcess = GameClient.Instance.User.Planets.Planet.UnitProductionBuildings
                            .GetCompleteProduction(_buildingSpecialization).Data;
                        _currentProcessType = SpeedUpParams.Sufs.Fleet;
                        ViewStateControllerAdapter.SetProductionProcess(true, completedProduction.Params.Id, immediately);
                    }
                }

                return true;
            }
            
            // update production state
            _currentProcess = GameClient.Instance.User.Planets.Planet.UnitProductionBuildings
                .GetActiveProduction(_buildingSpecialization).Data;
            _currentProcessType = SpeedUpParams.Sufs.Fleet;
            ViewStateControllerAdapter.SetProductionProcess(false, production.Params.Id, immediately);

            return true;
        }
        
        private bool UpdateTwcState(bool immediately)
        {
            _free = false;

            var userPlanet = GameClient.Instance.User.Planets.Planet;
            // An active repair takes priority over a finished one, and a finished one takes
            // priority over the warp slot check.
            var activeUnitsRepairProcess = userPlanet.UnitRepairs
                .FirstOrDefault(q => q.IsActive && !q.IsComplete);
            if (activeUnitsRepairProcess != null)
            {
                // The indicator shows the strongest unit in the repair. If no unit is found, the
                // method returns false without setting a view.
                var strongest = UnitsHelper.GetStrongest(activeUnitsRepairProcess.UnitsToRepair);
                if (strongest == null)
                {
                    return false;
                }
                
                _currentProcess = activeUnitsRepairProcess;
                _currentProcessType = SpeedUpParams.Sufs.Fleet;
                ViewStateControllerAdapter.SetRepairProcess(false, strongest.Id, immediately);

                return true;
            }
            
            var completedUnitsRepairProcess = userPlanet.UnitRepairs
                .FirstOrDefault(q => !q.IsActive && q.IsComplete);
            if (completedUnitsRepairProcess != null)
            {
                var strongest = UnitsHelper.GetStrongest(completedUnitsRepairProcess.UnitsToRepair);
                if (strongest == null)
                {
                    return false;
                }

                // Nothing is tracked for a finished repair, so Update stops advancing and a button
                // press takes the apply branch.
                _currentProcess = null;
                _currentProcessType = SpeedUpParams.Sufs.Fleet;
                ViewStateControllerAdapter.SetRepairProcess(true, strongest.Id, immediately);

                return true;
            }
            
            var twc = GameClient.Instance.User.Warp;
            // When every slot is empty or already used and no units await repair, there is nothing
            // to show. The view is set to none without the immediate flag and false is returned,
            // so UpdateState then sets none again.
            if (twc.Slots.All(q => !q.Contents.IsFilled || q.Contents.IsUsed)
                && !twc.UnitsToRepair.Any())
            {
                ViewStateControllerAdapter.SetNone(false);
                return false;
            }

            ViewStateControllerAdapter.SetTwcHasUnitsState(immediately);
            return true;
        }

        private bool UpdateSpecializationState(bool immediately)
        {
            _free = false;
            
            // UnitManufacturer and CyberPlant share the production logic. Any other specialization
            // returns false and ends in the none state.
            switch (_buildingSpecialization)
            {
                case BuildingParams.SpecializationType.UnitManufacturer:
                case BuildingParams.SpecializationType.CyberPlant:
                    return UpdateProductionState(immediately);
                
                case BuildingParams.SpecializationType.TechDeveloper:
                    return UpdateResearchState(immediately);
                
                case BuildingParams.SpecializationType.TWC:
                    return UpdateTwcState(immediately);
                
                default:
                    return false;
            }
        }

        private void OnBuildingStart(UserPlanet userPlanet, Construction construction)
        {
            // Events for other buildings are ignored. A started construction only needs the
            // construction state, which outranks every other state.
            if (construction.Id != BuildingVisual.BuildingName) return;
            UpdateConstructionState(false);
        }
        
        private void OnBuildingCompleted(User user, UserPlanet userPlanet, Construction construction)
        {
            if (construction.Id != BuildingVisual.BuildingName) return;
            // The building now exists, so the full priority chain can reach the specialization
            // states.
            _buildingExists = true;
            UpdateState();
        }

        private void OnBuildingUpgraded(User user, UserPlanet userPlanet, Construction construction)
        {
            if (construction.Id != BuildingVisual.BuildingName) return;
            UpdateState();
        }
        
        private void OnUnitProductionsApplied(User user, UserPlanet userPlanet, IList<UnitProduction> productions)
        {
            // Applied productions are handled the same way as any other local-map change.
            OnAnyLocalMapChange();
        }

        /// <summary>
        /// Map changes only refresh the specialization state, and only for built buildings with no
        /// construction running; construction changes come through the building events.
        /// </summary>
        private void OnAnyLocalMapChange()
        {
            // When a construction is active, UpdateConstructionState has already set its view, so
            // nothing else runs.
            if (!_buildingExists || UpdateConstructionState(false))
            {
                return;
            }
            
            if (_buildingSpecialization == BuildingParams.SpecializationType.TWC)
            {
                UpdateTwcState(false);
            }
            else if (_buildingSpecialization == BuildingParams.SpecializationType.TechDeveloper)
            {
                UpdateResearchState(false);
            }
            else if (_buildingSpecialization == BuildingParams.SpecializationType.UnitManufacturer 
                     || _buildingSpecialization == BuildingParams.SpecializationType.CyberPlant)
            {
                // UpdateProductionState can return false without setting a view, in the
                // defense-volume case, so none is set here.
                if (!UpdateProductionState(false))
                {
                    ViewStateControllerAdapter.SetNone(false);
                }
            }
        }

        private void TutorialModeStateChanged()
        {
            // Tutorial mode and focus decide whether the idle and completed states are hidden, so
            // both events rerun the full update immediately.
            UpdateState(true);
        }

        private void FocusChanged()
        {
            UpdateState(true);
        }

        private void OnMainButtonPressed()
        {
            // Either no process is tracked or the tracked one has finished. The press then either
            // applies a completed result or opens a screen for starting something new.
            if (_currentProcess == null || !_currentProcess.IsActive)
            {
                switch (_buildingSpecialization)
                {
                    case BuildingParams.SpecializationType.TechDeveloper:
                        var completedResearch = UserPlanet.User.Technologies.CompletedResearch;
                        if (completedResearch != null)
                        {
                            // The completion is applied through a queued command and the trail
                            // effect plays from the building. The method returns early so no
                            // screen opens.
                            GameClient.Instance.Commander.EnqueueCommand(
                                new ApplyEntityCompletion(ApplicableEntityType.Research));
                            MainApplication.Instance.QUATELORSystem.TrailEffectSystem.PlayPowerFromLocalMap(BuildingVisual.transform,
                                10);
                            return;
                        }

                        ShowUIScreen.ShowTechnologiesScreen(string.Empty);
                        break;
                    case BuildingParams.SpecializationType.UnitManufacturer:
                    case BuildingParams.SpecializationType.CyberPlant:
                        var completeProduction = GameClient.Instance.User.Planets.Planet.UnitProductionBuildings
                            .GetCompleteProduction(_buildingSpecialization).Data;
                        if (completeProduction != null)
                        {
                            // CyberPlant completions use the defence production type; other
                            // manufacturers use the unit production type.
                            var type =  _buildingSpecialization == BuildingParams.SpecializationType.CyberPlant
                                ? ApplicableEntityType.DefenceUnitProduction
                                : ApplicableEntityType.UnitProduction;
                            GameClient.Instance.Commander.EnqueueCommand(new ApplyEntityCompletion(type));
                            MainApplication.Instance.QUATELORSystem.TrailEffectSystem.PlayPowerFromLocalMap(BuildingVisual.transform,
                                10);
                            return;
                        }

                        // There is nothing to collect, so the fleet construction screen opens with
                        // every unit type the building offers and nothing preselected.
                        var allTypes = UserPlanet.UnitProductionBuildings
                            .GetUnitProductionBuilding(_buildingSpecialization)
                            .UnitTypes;
                        ShowUIScreen.ShowFleetConstructionScreen(string.Empty, _buildingSpecialization, allTypes.ToList());
                        break;
                    case BuildingParams.SpecializationType.TWC:
                        // Only a finished repair, one that is inactive and complete, is applied
                        // here.
                        var repair = UserPlanet.UnitRepairs
                            .FirstOrDefault(q => !q.IsActive && q.IsComplete);
                        if (repair != null)
                        {
                            GameClient.Instance.Commander.EnqueueCommand(
                                new ApplyEntityCompletion(ApplicableEntityType.UnitRepair));
                            MainApplication.Instance.QUATELORSystem.TrailEffectSystem.PlayPowerFromLocalMap(BuildingVisual.transform,
                                10);
                            return;
                        }

                        ShowUIScreen.ShowTwcScreen(WarpComplexScreenView.ViewComposition.WarpBeacons);
                        break;
                    default:
                        ShowUIScreen.ShowBuildingConstructionScreen(BuildingVisual.BuildingName);
                        break;
                }

                return;
            }

            var timeline = _currentProcess.Timeline;
            // Unlike Update, this value is not rounded, so the free check sees the exact fraction,
            // for example 12.3 rather than 13.
            var remaining = (float)timeline.RemainingTime.TotalSeconds;

            // A process that can finish for free opens the speed-up screen with its instant-cost
            // callback instead of any detail screen.
            if (User.Timelines.CanCostFree(remaining, _currentProcessType.ToString()))
            {
                var costCallback = UserPlanetHelper.GetInstantSpeedupCost(_currentProcessType, remaining);
                ShowUIScreen.ShowSpeedUpScreenFor(_currentProcessType, costCallback,
                    BuildingParams.SpecializationType.UnitManufacturer);
                return;
            }

            // An active construction is checked before the specialization, matching the priority
            // order in UpdateState.
            var construction = UserPlanet.BuildingsModule.GetConstruction(BuildingVisual.BuildingName);
            if (construction != null && construction.IsActive)
            {
                ShowUIScreen.ShowBuildingConstructionScreen(BuildingVisual.BuildingName);
                return;
            }

            switch (_buildingSpecialization)
            {
                case BuildingParams.SpecializationType.TechDeveloper:
                    var research = User.Technologies.ActiveResearch;
                    if (research != null && research.IsActive)
                    {
                        ShowUIScreen.ShowTechnologyScreen(research.Id);
                    }

                    break;
                case BuildingParams.SpecializationType.UnitManufacturer:
                case BuildingParams.SpecializationType.CyberPlant:
                    ShowManufacturerInProgress();
                    break;
                case BuildingParams.SpecializationType.TWC:
                    // The repair workshop opens only while a repair is in progress; otherwise the
                    // press does nothing.
                    var repair = UserPlanet.UnitRepairs.FirstOrDefault(q => q.IsActive && !q.IsComplete);
                    if (repair != null)
                    {
                        ShowUIScreen.ShowTwcScreen(WarpComplexScreenView.ViewComposition.RepairWorkshop);
                    }

                    break;
                default:
                    ShowUIScreen.ShowBuildingConstructionScreen(BuildingVisual.BuildingName);
                    break;
            }
        }

        private void ShowManufacturerInProgress()
        {
            var unitTypes = UserPlanet.UnitProductionBuildings.GetUnitProductionBuilding(_buildingSpecialization).UnitTypes
                .ToList();
            // Opens the fleet screen focused on the unit being built. If there is no active
            // production, nothing happens.
            var active = UserPlanet.UnitProductionBuildings.GetActiveProduction(_buildingSpecialization).Data;

            if (active != null && active.IsActive)
            {
                ShowUIScreen.ShowFleetConstructionScreen(active.Params.Id, _buildingSpecialization, unitTypes);
            }
        }
    }
}
