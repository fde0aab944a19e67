/*
 * Runs the screen for a single technology on top of EntityScreen, turning player actions into
 * research commands (start, cancel, instant finish) sent through the client's commander. A command
 * refreshes the view only when it succeeds while the object is still active. The model is the
 * user's current research for the entity or, if there is none but the technology has a level, a
 * Research built from that level's parameters. Speed-up and instant prices come from the timeline
 * and speed-up parameters. Completed researches are applied whenever the screen activates or a
 * process finishes.
 */
#region Using Directives

using System.Collections.Generic;
using Client.Base;
using Client.Extensions;
using Client.Helpers;
using Client.Wrappers.Timelines;
using Core;
using MelveLia.UnityLogClient;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using QUATELOR.Navigation;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NDialogs.DialogYesNo;
using UI.NScreens.NBoostCategoriesScreen;
using UnityEngine;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Storable.UserLogic;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using QUATELOR.Screens;
using SA.Shared.Logic.Commands.Results;
using UI.NScreens.NBuildingScreen;
using UI.NScreens.NLocalMapScreen;

#endregion

namespace UI.NScreens.NTechnologyScreen
{
    public class NTechnologyScreen : EntityScreen
    {
        /// <summary>
        /// Minimum seconds between accepted presses of the make/upgrade button; a second press 0.2
        /// s after the first is ignored.
        /// </summary>
        private const float ButtonClickInterval = 0.3f;

        /// <summary>
        /// CanStartResearch error code that is answered with a dialog offering the boost categories
        /// instead of starting research.
        /// </summary>
        private const int BuffSlotHasLesserExpiryTimeErrorCode = 605;

        public override ScreenType ScreenType
        {
            get { return ScreenType.Technology; }
        }

        /// <summary>
        /// Explicit cast of ModelParamsNext: null passes through, while params of another type
        /// throw.
        /// </summary>
        private TechnologyParams ModelTechnologyParamsNext
        {
            get { return (TechnologyParams)ModelParamsNext; }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);

            TryApplyCompleteProcesses();
        }

        /// <summary>
        /// Sends a cancel for the technology of the next-level params; the refresh follows only a
        /// successful result.
        /// </summary>
        public override void OnProcessCanceled()
        {
            GameClient.Instance.Commander.EnqueueCommand(new CancelResearchCmd() { EntityId = ModelTechnologyParamsNext.Id }, CommandFailBehaviour.IgnoreAny,
                result =>
                {
                    if (result.Result == SA.Shared.Logic.Commands.Results.ResultCode.Success && gameObject.activeInHierarchy)
                    {
                        ScheduleRefresh();
                    }
                });
        }

        /// <summary>
        /// ModelParamsNext is cleared at once, before the command's result arrives; the refresh
        /// comes only with a successful result while the object is active.
        /// </summary>
        public override void OnProcessStarted()
        {
            if (ModelTechnologyParamsNext == null)
            {
                return;
            }

            GameClient.Instance.Commander.EnqueueCommand(new StartResearchCmd { EntityId = ModelTechnologyParamsNext.Id }, CommandFailBehaviour.IgnoreAny,
                result =>
                {
                    if (result.Result == SA.Shared.Logic.Commands.Results.ResultCode.Success && gameObject.activeInHierarchy)
                    {
                        ScheduleRefresh();
                    }
                });

            ModelParamsNext = null;
        }

        public override void OnProcessFinished()
        {
            TryApplyCompleteProcesses();

            base.OnProcessFinished();
        }

        /// <summary>
        /// An active research is finished through the timeline helper, priced by real time, and on
        /// success the next params are cleared and a refresh is scheduled; failures are ignored.
        /// Without one, an instant-research command is sent for the next-level technology and the
        /// next params are cleared.
        /// </summary>
        public override void OnInstant()
        {
            if (ActionEntity != null && ActionEntity.IsActive)
            {
                TimelineHelper.InstantFinish(ActionEntity, SpeedUpParams.Sufs.SufByRealTime,
                    entity =>
                    {
                        ModelParamsNext = null;
                        ScheduleRefresh();
                    },
                    (result, entity) => { });
            }
            else if (ModelTechnologyParamsNext != null)
            {
                var cmd = new InstantResearchCmd {EntityId = ModelTechnologyParamsNext.Id};

                SendInstantCompleteCommand(cmd);
                ModelParamsNext = null;
            }
        }

        /// <summary>
        /// Returns false without acting when pressed within ButtonClickInterval, when the tech
        /// developer is busy, when no next-level params exist, or on the buff-slot error. The press
        /// time is recorded before those checks, so a rejected press also restarts the interval.
        /// Otherwise it returns true after opening the resources screen, if the planet lacks the
        /// resources, or after starting the research.
        /// </summary>
        public override bool OnMakeOrUpgradeBtnPressed()
        {
            if (Time.time - LastTimeUpgradeButtonPressed < ButtonClickInterval)
            {
                return false;
            }

            LastTimeUpgradeButtonPressed = Time.time;

            if (!UserPlanetHelper.CheckIfTechDeveloperIsFree())
            {
                return false;
            }

            if (ModelParamsNext == null)
            {
                return false;
            }

            if (ModelTechnologyParamsNext == null)
            {
                return false;
            }

            var planet = GameClient.Instance.PlanetProvider.UserPlanet;
            var result = GameClient.Instance.User.Technologies.CanStartResearch(planet, ModelTechnologyParamsNext.Id);
            // Only this error code is handled here; other failures continue to the resource check.
            if (result.Failure && (int)result.ErrorCode == BuffSlotHasLesserExpiryTimeErrorCode)
            {
                string message = NLocaleSystem.GetString("buffslot_expires_sooner_research");
                MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo,
                    new YesNoDialogParameters (
                        string.Empty,
                        message,
                        NLocaleSystem.GetString("Common_YesBtn"),
                        NLocaleSystem.GetString("Common_NoBtn"),
                        string.Empty),
                    delegate(INUIDialogResult res)
                    {
                        var yesNoResult = (YesNoDialogResult)res;
                        if (yesNoResult.YesClicked)
                        {
                            Helpers.ShowUIScreen.ShowBoostCategoriesScreen(StartShowingBoostCategoriesFrom.Peace);
                        }
                    });

                return false;
            }

            GameClientController instance = GameClient.Instance;
            SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.UserPlanet userPlanet = instance.PlanetProvider.UserPlanet;
            SA.Shared.Logic.Storable.UserLogic.Resources amount = ModelParamsNext.Resources;

            if (userPlanet.Resources.IsLess(amount, true))
            {
                Helpers.ShowUIScreen.ShowResourcesContextUseScreen(amount, ModelParamsNext, ModelParamsNext.Level, null,
                    new ItemTarget { Id = ModelTechnologyParamsNext.Id, TargetType = EntityParams.EntityType.Technology });
            }
            else
            {
                // The id is read first because OnProcessStarted clears ModelParamsNext.
                var entityId = ModelParamsNext.Id;
                OnProcessStarted();
                LogManager.SendCustomLogMessage("ResourcesRemoved", $"Technology{entityId}", amount.ToString());
            }

            return true;
        }

        /// <summary>
        /// With no research, or a completed one, the full duration of the current-or-processing
        /// params is priced by time, falling back to the next level. A running research is priced
        /// by its real remaining seconds.
        /// </summary>
        public override uint GetInstantSpeedUpCost()
        {
            Research research = GameClient.Instance.User.Technologies.GetResearch(CachedScreenParameters.EntityID);
            if (research == null || research.IsComplete())
            {
                // A technology not yet researched has no current level: the level it would research is priced.
                var pendingTime = GameClient.Instance.PlanetProvider.UserPlanet.CalculateDuration(ModelParamsCurrentOrProcessing ?? ModelParamsNext);
                var cost = GameClient.Instance.User.Timelines.CalculateSpeedUpCost(pendingTime, SpeedUpParams.Sufs.SufByTime.ToString());
                return cost;
            }

            // Free when the speed-up params allow skipping the remaining seconds at no cost.
            return RefreshInstantCostTime((float)research.RemainingTime.TotalSeconds, SpeedUpParams.Sufs.SufByRealTime);
        }

        /// <summary>
        /// The next-level params are preferred, so the price covers the level that would be
        /// started; both its time and its resources go into the cost.
        /// </summary>
        public override uint GetInstantCost()
        {
            PrerequisitesParams current = ModelParamsNext ?? ModelParamsCurrentOrProcessing;
            uint cost = GameClient.Instance.User.Timelines.CalculateInstantCost(current.Time, SpeedUpParams.Sufs.SufByRealTime.ToString(), current.Resources);

            return cost;
        }

        /// <summary>
        /// After the base refresh, notifies any listeners of Refreshed.
        /// </summary>
        protected override void Refresh(bool initRefresh = false)
        {
            base.Refresh(initRefresh);

            if (Refreshed != null)
            {
                Refreshed();
            }
        }

        /// <summary>
        /// The research route points at the make button when there is no research or its level is
        /// 0, and at the upgrade button otherwise.
        /// </summary>
        protected override void SetupRouting()
        {
            base.SetupRouting();

            if (ActionEntity == null || ActionEntity.Level == 0)
            {
                FunctionRouteButtons.Add(ButtonFunctionTypes.Research, BasicStatePanel.MakeBtn);
            }
            else
            {
                FunctionRouteButtons.Add(ButtonFunctionTypes.Research, BasicStatePanel.UpgradeBtn);
            }

            FinishedSetupRouting();
        }

        /// <summary>
        /// maxLevel is the number of level entries configured for the technology, so five entries
        /// give 5; level is the user's current level.
        /// </summary>
        protected override void GetLevels(ref int level, ref int maxLevel)
        {
            Dictionary<int, TechnologyParams> activeTechnologyParams = GameParams.Instance.Technologies[CachedScreenParameters.EntityID];
            level = GameClient.Instance.User.Technologies.GetTechnologyLevel(CachedScreenParameters.EntityID);
            maxLevel = activeTechnologyParams.Keys.Count;
        }

        /// <summary>
        /// A running research is used directly. Otherwise a technology with a level gets a Research
        /// for that level with a no-op callback and an empty timeline controller, while level 0
        /// leaves ActionEntity null.
        /// </summary>
        protected override void GetModel()
        {
            ActionEntity = GameClient.Instance.User.Technologies.GetResearch(CachedScreenParameters.EntityID);
            if (ActionEntity != null)
            {
                return;
            }

            var techLevel = GameClient.Instance.User.Technologies.GetTechnologyLevel(CachedScreenParameters.EntityID);
            if (techLevel == 0)
            {
                return;
            }

            ActionEntity = new Research(GameClient.Instance.PlanetProvider.UserPlanet.Id, GameParams.Instance.GetTechnology(CachedScreenParameters.EntityID, techLevel), _ => { } , new EmptyTimelineController());
        }

        /// <summary>
        /// Returns 0 when the given seconds can be skipped for free, and otherwise the time cost
        /// for that many seconds.
        /// </summary>
        private uint RefreshInstantCostTime(float totalSeconds, SpeedUpParams.Sufs suf)
        {
            bool done = GameParams.Instance.SpeedUpParams.CanTimeCostFree(suf.ToString(), totalSeconds);
            return done ? 0 : GameParams.Instance.SpeedUpParams.GetTimeCost(suf.ToString(), totalSeconds);
        }

        private void SendInstantCompleteCommand(InstantResearchCmd cmd)
        {
            GameClient.Instance.Commander.EnqueueCommand(cmd, CommandFailBehaviour.IgnoreAny,
                result =>
                {
                    if (result.Result == SA.Shared.Logic.Commands.Results.ResultCode.Success && gameObject.activeInHierarchy)
                    {
                        ScheduleRefresh();
                    }
                });
        }

        /// <summary>
        /// Queues one ApplyEntityCompletion for researches only when the user has at least one
        /// completed research.
        /// </summary>
        private void TryApplyCompleteProcesses()
        {
            if (BuildingUIHelper.HasCompletedResearches(GameClient.Instance.User))
            {
                GameClient.Instance.Commander.EnqueueCommand(new ApplyEntityCompletion(ApplicableEntityType.Research));
            }
        }
    }
}
