/*
 * Drives the screen for a single building on the player's planet, on top of EntityScreen. It
 * resolves the building's live construction, or builds an idle one from the stored level, and
 * routes the build or upgrade button to the right panel button. Button presses become queued
 * commands (start, cancel, instant) whose success callbacks refresh the screen only if it is still
 * active. A make/upgrade press passes a chain of guards before anything starts: click debounce,
 * pending command, free slot, specialization checks, construction eligibility and resources. While
 * shown, the screen listens for building completed/upgraded events; hiding it unsubscribes and
 * clears the pending command.
 */
using System;
using UnityEngine;
using UI.NDialogs.DialogYesNo;
using UI.Helpers;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Screens;
using QUATELOR.Localization;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Navigation;
using QUATELOR.Common;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using Client.Base;
using Client.Helpers;
using Client.Wrappers.Timelines;
using UI.NScreens.NLocalMapScreen;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using Core;
using QUATELOR;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Utilities;


namespace UI.NScreens.NBuildingScreen
{
    /// <summary>
    /// Data holder pairing a title and a value, each with its own color, plus an optional icon.
    /// </summary>
    public class SpecialBenefit
    {
        public SpecialBenefit(string title, Color titleColor, string value, Color valueColor, IconAndAtlas iconInfo = null)
        {
            Title = title;
            TitleColor = titleColor;
            Value = value;
            ValueColor = valueColor;
            IconInfo = iconInfo;
        }

        public string Title;
        public Color TitleColor;
        public string Value;
        public Color ValueColor;
        public IconAndAtlas IconInfo;
    }

    public class NBuildingBoostsPanel : MonoBehaviour
    {
    }

    public class NBuildingLevelsInfoPanel : MonoBehaviour
    {
    }

    public class NBuildingScreen : EntityScreen
    {
        /// <summary>
        /// Start command last sent from this screen. While it is non-null,
        /// OnMakeOrUpgradeBtnPressed rejects every press. It is cleared only when the screen hides
        /// or when this building's process finishes, not when the command fails.
        /// </summary>
        private ICommand _cachedCommand;

        public override ScreenType ScreenType
        {
            get { return ScreenType.Building; }
        }

        public string BuildingName
        {
            get
            {
                // Prefers the next-level id, then the live construction's id, then the current or
                // processing params, and falls back to an empty string when none exist.
                if (_modelParamsNext != null)
                    return _modelParamsNext.Id;
                if (Building != null)
                    return Building.Id;
                return ModelParams != null ? ModelParams.Id : string.Empty;
            }
        }

        private BuildingParams ModelParams
        {
            // Hard casts: the base-class model must hold BuildingParams, or these getters throw.
            get { return (BuildingParams) ModelParamsCurrentOrProcessing; }
        }

        private BuildingParams _modelParamsNext
        {
            get { return (BuildingParams)ModelParamsNext; }
        }

        private Construction Building
        {
            get { return (Construction)ActionEntity; }
        }

        protected override void Refresh(bool initRefresh = false)
        {
            base.Refresh(initRefresh);
            Refreshed.NullCheckInvoke();
        }

        protected override void SetupRouting()
        {
            base.SetupRouting();
            // No entity or level 0 means the building does not exist yet, so the Build function
            // maps to the Make button; otherwise it maps to Upgrade.
            if (ActionEntity == null || ActionEntity.Level == 0)
                FunctionRouteButtons.Add(ButtonFunctionTypes.Build, BasicStatePanel.MakeBtn);
            else
            {
                FunctionRouteButtons.Add(ButtonFunctionTypes.Build, BasicStatePanel.UpgradeBtn);

                // Tech developers also route the main function button to the Technologies screen.
                if (Building.Params.Specialization == BuildingParams.SpecializationType.TechDeveloper)
                    ScreenRouteButtons.Add(new ScreenWithExtraInfo(ScreenType.Technologies), FunctionBtn);
            }
            FinishedSetupRouting();
        }

        protected override void GetLevels(ref int level, ref int maxLevel)
        {
            var levelsInfo = GameParams.Instance.GetBuildingLevelsInfo(CachedScreenParameters.EntityID);
            level = GameClient.Instance.User.Planets.Planet.BuildingsModule.GetBuildingLevel(CachedScreenParameters.EntityID);
            // The max level is the number of level entries, so a building with 10 entries reports
            // a max of 10.
            maxLevel = levelsInfo.Keys.Count;
        }

        protected override void SetFunctionBtns()
        {
            // With no construction, TechDeveloper is passed as the specialization. The helper
            // reports whether the player must leave the planet, and the left panel's bottom anchor
            // is then raised from 4 to 100.
            var needLeavePlanet = NLocalMapScreen.BuildingUIHelper.ConfigureBuildingFunctionBtns(Building, Building?.Params.Specialization ?? BuildingParams.SpecializationType.TechDeveloper, FunctionBtnAltOne, FunctionBtnAltTwo, FunctionBtn, FunctionObject);

            LeftUIPanel.bottomAnchor.absolute = needLeavePlanet ? 100 : 4;
            LeftUIPanel.UpdateAnchors();
        }

        private static UserPlanet Planet
        {
            get { return GameClient.Instance.PlanetProvider.UserPlanet; }
        }

        private static PlanetBuildingsModule BuildingsModule
        {
            get { return Planet.BuildingsModule; }
        }

        protected override void GetModel()
        {
            ActionEntity = BuildingsModule.GetConstruction(CachedScreenParameters.EntityID);

            // A live construction (building or upgrading) takes priority over the stored level.
            if (ActionEntity != null)
                return;

            var currentLevel = BuildingsModule.GetBuildingLevel(CachedScreenParameters.EntityID);

            // Level 0 leaves ActionEntity null, which the rest of the screen treats as not yet
            // built.
            if (currentLevel == 0)
                return;

            // Builds an idle Construction from the current level's params, with a no-op callback
            // and an empty timeline. Params, Level and Timeline then stay readable for a finished
            // building.
            ActionEntity = new Construction(
                Planet.Id,
                GameParams.Instance.GetBuilding(CachedScreenParameters.EntityID, currentLevel),
                new Action<Construction>(_ => { }),
                new EmptyTimelineController()
            );
        }

        public override void OnProcessCanceled()
        {
            // Cancels by the next-level id. On failure the commander rolls back local changes; on
            // success the refresh runs only if the screen object is still active.
            GameClient.Instance.Commander.EnqueueCommand(new CancelBuildingProcessCmd
            {
                EntityId = _modelParamsNext.Id
            }, CommandFailBehaviour.RollbackChanges, (result) =>
            {
                if (result.Result == ResultCode.Success)
                {
                    if (gameObject.activeInHierarchy)
                        ScheduleRefresh();
                }
            });
        }

        public override void OnProcessStarted()
        {
            // If the next level's content is not available yet, a coming-soon notice is shown and
            // no command is sent.
            if (!MainApplication.Instance.MainVersioning.CheckIfAvailable(_modelParamsNext))
            {
                MainApplication.Instance.MainVersioning.ShowComingSoon();
                return;
            }

            // Stored before enqueueing so the button guard sees a pending command at once, even
            // before the result arrives.
            _cachedCommand = new StartBuildingProcessCmd
            {
                EntityId = _modelParamsNext.Id
            };

            GameClient.Instance.Commander.EnqueueCommand(_cachedCommand, CommandFailBehaviour.RollbackChanges,
                (result) =>
                {
                    if (result.Result == ResultCode.Success)
                    {
                        if (gameObject.activeInHierarchy)
                            ScheduleRefresh();
                    }
                });
        }

        public override void OnInstant()
        {
            if (!MainApplication.Instance.MainVersioning.CheckIfAvailable(_modelParamsNext))
            {
                MainApplication.Instance.MainVersioning.ShowComingSoon();
                return;
            }

            var cmd = new InstantBuildingCmd
            {
                EntityId = _modelParamsNext.Id
            };

            SendInstantCompleteCommand(cmd);
        }

        private void SendInstantCompleteCommand(InstantBuildingCmd cmd)
        {
            // Unlike start and cancel, a successful instant completion refreshes immediately
            // instead of scheduling a refresh.
            GameClient.Instance.Commander.EnqueueCommand(cmd, CommandFailBehaviour.RollbackChanges, result =>
            {
                if (result.Result == ResultCode.Success)
                {
                    if (gameObject.activeInHierarchy)
                        Refresh();
                }
            });
        }

        public override bool OnMakeOrUpgradeBtnPressed()
        {
            // Debounce: after a press at 10.0 s, a press at 10.2 s (0.2 < 0.3) is rejected and one
            // at 10.4 s is accepted.
            const float delayBetweenButtonClicks = 0.3f;
            if (Time.time - LastTimeUpgradeButtonPressed < delayBetweenButtonClicks || _cachedCommand != null)
            {
                return false;
            }

            // The timestamp is set before the later guards, so a press they reject still starts a
            // new debounce window.
            LastTimeUpgradeButtonPressed = Time.time;

            if (!UserPlanetHelper.CheckIfHasFreeConstructionSlot())
                return false;

            // Busy checks apply only when a construction exists. Each helper returns false,
            // presumably after informing the player, and the press is then dropped.
            if (Building != null)
            {
                switch (Building.Params.Specialization)
                {
                    case BuildingParams.SpecializationType.TechDeveloper:
                        if (!UserPlanetHelper.CheckIfHasNoResearchInProgress("n_techdeveloper_msg_alreadyrunning"))
                            return false;
                        break;
                    case BuildingParams.SpecializationType.UnitManufacturer:
                    case BuildingParams.SpecializationType.WeaponFacility:
                        // Unit manufacturers and weapon facilities share one production check,
                        // keyed by their specialization.
                        if (!UserPlanetHelper.CheckIfHasNoProductionInProgress(Building.Params.Specialization, "n_unitmanufacturer_msg_alreadyrunning"))
                            return false;
                        break;
                    case BuildingParams.SpecializationType.WorkshopRepair:
                        if (!UserPlanetHelper.CheckIfHasNoActiveRepairProcesses())
                            return false;
                        break;
                }
            }

            if (ModelParamsNext == null)
                return false;

            var userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;
            var calculateResult = userPlanet.BuildingsModule.CanStartConstruction(ModelParamsNext.Id, userPlanet);
            // Only the special-benefit expiry failure is handled. It asks yes/no, and yes opens
            // the boost categories at the Peace tab. Other failure codes fall through to the
            // resource check.
            if (calculateResult.Failure)
            {
                switch (calculateResult.ErrorCode)
                {
                    case ErrorCode.RestrictedFromProcessingBecauseOfSpecialBenefitCanXpireInProcess:
                        var locString = NLocaleSystem.GetString("buffslot_expires_sooner_construction");

                        MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo,
                            new YesNoDialogParameters(string.Empty, locString, NLocaleSystem.GetString("Common_YesBtn"),
                                NLocaleSystem.GetString("Common_NoBtn"), string.Empty),
                            result =>
                            {
                                var yesNoResult = (YesNoDialogResult)result;
                                if (yesNoResult.YesClicked)
                                    ShowUIScreen.ShowBoostCategoriesScreen(NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.Peace);
                            });
                        return false;
                }
            }

            var cost = ModelParamsNext.Resources;
            var gameClient = GameClient.Instance;
            var mainApp = MainApplication.Instance;
            var mainVersioning = mainApp.MainVersioning;
            // Enough means the planet's resources are not less than the next level's cost.
            var isEnoughResources = !gameClient.PlanetProvider.UserPlanet.Resources.IsLess(cost);

            if (!isEnoughResources)
            {
                // When resources are short, the press counts as handled (returns true) although
                // nothing starts. If the content is available, the resources screen opens for the
                // missing cost, aimed at this building.
                if (mainVersioning.CheckIfAvailable(_modelParamsNext))
                {
                    if (ModelParams == null)
                        return false;
                    ShowUIScreen.ShowResourcesContextUseScreen(cost, ModelParamsNext, ModelParamsNext.Level, null, new ItemTarget { TargetType = EntityParams.EntityType.Building, Id = ModelParams.Id });
                }
                else
                    MainApplication.Instance.MainVersioning.ShowComingSoon();
                return true;
            }

            string buildingsName = ModelParamsNext.Id;
            // Resources suffice: the process starts, and a custom log records the building id and
            // cost.
            OnProcessStarted();
            MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("ResourcesRemoved", "Building" + buildingsName, cost.ToString());

            return true;
        }

        public override uint GetInstantCost()
        {
            // No next level (for example, already at max) gives an instant cost of 0.
            if (ModelParamsNext == null)
                return 0;

            float totalTime = GameClient.Instance.PlanetProvider.UserPlanet.CalculateDuration(ModelParamsNext);
            var timelineManager = GameClient.Instance.User.Timelines;

            // A construction whose timeline is not active uses the next level's raw time.
            // Otherwise the planet-calculated duration is used, as it is for an unbuilt building.
            var time = (Building != null && !Building.Timeline.IsActive) ? ModelParamsNext.Time : totalTime;
            
                return timelineManager.CalculateInstantCost(time, SpeedUpParams.Sufs.Buildings.ToString(), ModelParamsNext.Resources);

        }

        public override uint GetInstantSpeedUpCost()
        {
            // A running construction is priced on its remaining seconds; otherwise the price uses
            // the full calculated duration of the next level.
            if (Building != null && Building.Timeline.IsInited && !Building.IsComplete)
                return RefreshInstantCostForTime((float)Building.Timeline.RemainingTime.TotalSeconds, SpeedUpParams.Sufs.Buildings);
            
            float totalTime = GameClient.Instance.PlanetProvider.UserPlanet.CalculateDuration(ModelParamsNext);
            return GameClient.Instance.User.Timelines.CalculateSpeedUpCost(totalTime, SpeedUpParams.Sufs.Buildings.ToString());
        }
        
        private uint RefreshInstantCostForTime(float totalSeconds, SpeedUpParams.Sufs suf)
        {
            // Returns 0 when the speed-up params allow that many seconds for free, otherwise their
            // time cost.
            var isFree = GameParams.Instance.SpeedUpParams.CanTimeCostFree(suf.ToString(), totalSeconds);
            var cost = isFree ? 0 : GameParams.Instance.SpeedUpParams.GetTimeCost(suf.ToString(), totalSeconds);
            return cost;
        }

        protected override void ScreenShowStarted()
        {
            base.ScreenShowStarted();

            // Removing before adding keeps repeated shows from subscribing the handler twice.
            GameClient.Instance.User.Context.LocalMapWarnings.BuildingCompletedEvent -= OnProcessFinished;
            GameClient.Instance.User.Context.LocalMapWarnings.BuildingCompletedEvent += OnProcessFinished;

            GameClient.Instance.User.Context.LocalMapWarnings.BuildingUpgradedEvent -= OnProcessFinished;
            GameClient.Instance.User.Context.LocalMapWarnings.BuildingUpgradedEvent += OnProcessFinished;
         }

        protected override void ScreenHideStarted()
        {
            GameClient.Instance.User.Context.LocalMapWarnings.BuildingCompletedEvent -= OnProcessFinished;
            GameClient.Instance.User.Context.LocalMapWarnings.BuildingUpgradedEvent -= OnProcessFinished;
            // Clearing the pending command lets the next show accept presses again.
            _cachedCommand = null;

            base.ScreenHideStarted();
        }

        private void OnProcessFinished(User user, UserPlanet planet, Construction construction)
        {
            // Reacts only to this screen's construction, compared by reference, and only while a
            // defined screen is current. It then clears the pending command and refreshes.
            if (construction == Building && QUATELORSystem.Instance.CurrentScreen.ScreenType != ScreenType.Undefined)
            {
                _cachedCommand = null;
                Refresh();
            }
        }
    }
}
