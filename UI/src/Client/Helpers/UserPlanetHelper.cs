/*
 * Gates player actions on the current planet and computes defense-volume and build-count limits.
 * Most Check methods read the live planet or user state from GameClient.Instance and return true
 * when the action may proceed; otherwise they show a Yes/No dialog and return false. A dialog
 * about a blocking timeline process opens a speed-up screen on Yes, with a cost function built
 * from the process's remaining time. A dialog about an unpurchased slot opens the boost categories
 * screen at a matching category instead. The volume methods add defense units on the planet to
 * defense production entities and compare the sum with a bonus-derived limit; GetMaxBuildCount
 * combines that limit with the production queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.BuildingParams;
using static SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams;
using UI.Helpers;
using UI.NDialogs.DialogYesNo;
using UI.NScreens;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using NBoostCategoriesScreen = UI.NScreens.NBoostCategoriesScreen;


namespace Client.Helpers
{
    public static class UserPlanetHelper
    {
        #region CommonMethods

        /// <summary>
        /// Returns true when the buildings module has a free slot. Otherwise the first active
        /// construction is treated as the blocker. If slots remain unpurchased, the player is
        /// offered the boost screen at the building bonus slot; otherwise the player is offered a
        /// speed-up of that construction. Every blocked path returns false.
        /// </summary>
        public static bool CheckIfHasFreeConstructionSlot()
        {
            UserPlanet userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;

            PlanetBuildingsModule planetBuildingsModule = userPlanet.BuildingsModule;

            if (planetBuildingsModule.HasFreeSlots)
                return true;

            // This may be null when nothing is active; the speed-up cost then uses 0 seconds,
            // because GetSpeedUpCostFunc maps a null process to 0.
            Construction ongoingConstruction = userPlanet.BuildingsModule.Entities.FirstOrDefault(q => q.IsActive);

            bool hasUnpurchasedSlots = planetBuildingsModule.HasUnpurchasedSlots;

            // Unpurchased slots take precedence, so the player is pointed at buying a slot before
            // being offered a speed-up.
            if (hasUnpurchasedSlots)
            {
                ShowDialogNotPurchasedProcessSlot(ongoingConstruction,
                                                  startBoostCategory: NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.BuildingBonusSlot,
                                                  message: "buffslot_inactive_production");

                return false;
            }

            ShowDialogConstructionProcessInTheWay(ongoingConstruction);
            return false;
        }

        /// <summary>
        /// Only the user's ActiveResearch matters here; null means free. Otherwise the research
        /// dialog shows messageLocale, or its default key when that is null or empty.
        /// </summary>
        public static bool CheckIfHasNoResearchInProgress(string messageLocale = null)
        {
            User user = GameClient.Instance.User;
            Research activeResearch = user.Technologies.ActiveResearch;
            if (activeResearch == null)
                return true;

            ShowDialogResearchProcessInTheWay(activeResearch, messageLocale);
            return false;
        }

        /// <summary>
        /// A Failure result from GetActiveProduction counts as "no production running". A
        /// successful result's Data is offered for speed-up. Passing the specialization lets the
        /// dialog choose the turret or fleet default message.
        /// </summary>
        public static bool CheckIfHasNoProductionInProgress(BuildingParams.SpecializationType specialization, string messageLocale = null)
        {
            UserPlanet userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;

            UnitProductionBuilding planetUnitProductionBuilding = userPlanet.UnitProductionBuildings.GetUnitProductionBuilding(specialization);
            DataResult<UnitProduction> unitProductionActiveResult = planetUnitProductionBuilding.GetActiveProduction();

            if (unitProductionActiveResult.Failure)
                return true;

            ShowDialogProductionProcessInTheWay(unitProductionActiveResult.Data, messageLocale, specialization);
            return false;
        }

        /// <summary>
        /// Same flow as CheckIfHasFreeConstructionSlot, but for the research building and the
        /// user's active research. messageLocale is used only on the speed-up path, not in the
        /// unpurchased-slot dialog.
        /// </summary>
        public static bool CheckIfHasFreeResearchSlot(string messageLocale = null)
        {
            UserPlanet userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;

            ResearchesBuilding researchBuilding = userPlanet.ResearchesBuilding;

            if (researchBuilding.HasFreeSlots)
                return true;

            User user = GameClient.Instance.User;

            Research activeResearch = user.Technologies.ActiveResearch;
            bool hasUnpurchasedSlots = researchBuilding.HasUnpurchasedSlots;

            if (hasUnpurchasedSlots)
            {
                ShowDialogNotPurchasedProcessSlot(actionEntity: activeResearch,
                                                  startBoostCategory: NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.ResearchesBonusSlot,
                                                  message: "buffslot_inactive_research");
                return false;
            }

            ShowDialogResearchProcessInTheWay(activeResearch, messageLocale);
            return false;
        }

        public static bool CheckIfHasFreeUnitProductionSlot(BuildingParams.SpecializationType specializtion, string messageLocale = null)
        {
            UserPlanet userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;

            UnitProductionBuilding unitProductionBuilding = userPlanet.UnitProductionBuildings.GetUnitProductionBuilding(specializtion);

            // Any positive count of free unit processes passes immediately, without looking at the
            // active production.
            if (unitProductionBuilding.FreeUnitProcesses > 0)
                return true;

            DataResult<UnitProduction> unitProductionResult = userPlanet.UnitProductionBuildings.GetActiveProduction(specializtion);

            bool hasUnpurchasedSlots = unitProductionBuilding.HasUnpurchasedSlots;

            if (hasUnpurchasedSlots)
            {
                // Turret opens the boost screen at the turret bonus slot; every other
                // specialization opens it at the unit bonus slot.
                ShowDialogNotPurchasedProcessSlot(actionEntity: unitProductionResult.Data,
                                                  startBoostCategory: specializtion == BuildingParams.SpecializationType.Turret
                                                                          ? NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.TurretBonusSlot
                                                                          : NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.UnitBonusSlot,
                                                  message: "buffslot_inactive_production");

                return false;
            }

            ShowDialogProductionProcessInTheWay(unitProductionResult.Data, messageLocale, specializtion);
            return false;
        }

        public static bool CheckIfHasNoActiveRepairProcesses()
        {
            return true;
        }

        /// <summary>
        /// Blocks only while an active EscortSpaceDocks construction exists, and shows that
        /// construction with the repair-shop message key.
        /// </summary>
        public static bool CheckIfRepairShopIsFree()
        {
            if (!CheckIfSpecializationIsFreeFromConstruction(BuildingParams.SpecializationType.EscortSpaceDocks, "n_construction_twc_msg_alreadyrunning"))
                return false;

            return true;
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, so at most one dialog appears:
        /// the slot check first, then whether the manufacturer building itself is under
        /// construction.
        /// </summary>
        public static bool CheckIfUnitManufacturerIsFree(BuildingParams.SpecializationType specializtion)
        {
            if (!CheckIfHasFreeUnitProductionSlot(specializtion))
                return false;

            if (!CheckIfSpecializationIsFreeFromConstruction(specializtion, "N_Construction_UnitManufacturer_MSG_AlreadyRunning"))
                return false;

            return true;
        }

        /// <summary>
        /// Same two-step order as CheckIfUnitManufacturerIsFree: research slot first, then a
        /// TechDeveloper construction.
        /// </summary>
        public static bool CheckIfTechDeveloperIsFree()
        {
            if (!CheckIfHasFreeResearchSlot())
                return false;

            if (!CheckIfSpecializationIsFreeFromConstruction(BuildingParams.SpecializationType.TechDeveloper, "N_Construction_TechDeveloper_MSG_AlreadyRunning"))
                return false;

            return true;
        }

        /// <summary>
        /// Returns the first in-progress construction whose specialization matches and whose
        /// IsActive is true, or null when there is none.
        /// </summary>
        public static Construction GetOngoingConstructionBySpecialization(BuildingParams.SpecializationType specializationType)
        {
            UserPlanet userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;

            IEnumerable<Construction> constructionsInProgress = userPlanet.BuildingsModule.GetConstructionsInProgress();

            Construction ongoingConstruction = constructionsInProgress.FirstOrDefault(q => q.Params.Specialization == specializationType && q.IsActive);

            return ongoingConstruction;
        }

        /// <summary>
        /// The three ProcessInTheWay wrappers each choose a default locale key for a null or empty
        /// message, plus the speed-up category. That category is Buildings here, Tech for research
        /// and Fleet for production.
        /// </summary>
        public static void ShowDialogConstructionProcessInTheWay(ITimelineProcess timelineProcess, string message = null)
        {
            string localeMessage = string.IsNullOrEmpty(message) ? "N_Building_MSG_AlreadyRunning" : message;

            ShowDialogProcessInTheWay(SpeedUpParams.Sufs.Buildings, timelineProcess, localeMessage, SpecializationType.Unknown);
        }

        public static void ShowDialogResearchProcessInTheWay(ITimelineProcess timelineProcess, string message = null)
        {
            string localeMessage = string.IsNullOrEmpty(message) ? "N_Research_MSG_AlreadyRunning" : message;

            ShowDialogProcessInTheWay(SpeedUpParams.Sufs.Tech, timelineProcess, localeMessage, SpecializationType.Unknown);
        }
        
        public static void ShowDialogProductionProcessInTheWay(ITimelineProcess timelineProcess, string message = null, SpecializationType specializationType = SpecializationType.Unknown)
        {
            // A caller message wins. Without one, Turret gets the turret key and any other
            // specialization, including Unknown, gets the fleet key.
            string localeMessage = string.IsNullOrEmpty(message) ?
                                       specializationType == SpecializationType.Turret ? "turretconstructionscreen_msg_alreadyrunning" : "FleetConstructionScreen_MSG_AlreadyRunning" :
                                       message;

            ShowDialogProcessInTheWay(SpeedUpParams.Sufs.Fleet, timelineProcess, localeMessage, specializationType);
        }

        /// <summary>
        /// On Yes, opens the boost categories screen at startBoostCategory, which defaults to
        /// Peace. The hide awaiter is bound to actionEntity, the same entity the callers report as
        /// occupying the slot.
        /// </summary>
        public static void ShowDialogNotPurchasedProcessSlot(ActionEntity actionEntity, 
                                                             NBoostCategoriesScreen.StartShowingBoostCategoriesFrom startBoostCategory = NBoostCategoriesScreen.StartShowingBoostCategoriesFrom.Peace,
                                                             string message = null)
        {
            string localeMessage = string.IsNullOrEmpty(message) ? "messagedialog_slot_notpurchased" : message;

            MainApplication.Instance.DialogManager.Show(type: QUATELORDialogType.YesNo,
                                                        parameters: new YesNoDialogParameters(
                                                            title: string.Empty,
                                                            text: NLocaleSystem.GetString(localeMessage),
                                                            buttonYesText: NLocaleSystem.GetString("Common_YesBtn"),
                                                            buttonNoText: NLocaleSystem.GetString("Common_NoBtn"),
                                                            buttonAbortText: string.Empty),
                                                        onFinished: result =>
                                                                          {
                                                                              // The cast relies on the dialog having been shown
                                                                              // with QUATELORDialogType.YesNo above.
                                                                              YesNoDialogResult dialogResult = (YesNoDialogResult)result;

                                                                              if (dialogResult.YesClicked)
                                                                              {
                                                                                  ShowUIScreen.ShowBoostCategoriesScreen(startBoostCategory);
                                                                              }
                                                                          },
                                                        hideAwaiter: new TimelineDialogHideAwaiter(actionEntity));
        }

        /// <summary>
        /// Forwards the enum's name, so the string overload's type values are expected to match the
        /// Sufs member names.
        /// </summary>
        public static Func<uint> GetInstantSpeedupCost(Sufs type, float timeLeft)
        {
            return GetInstantSpeedupCost(type.ToString(), timeLeft);
        }

        /// <summary>
        /// Returns a closure instead of a number. The params object and timeLeft are captured now,
        /// while GetTimeCost runs on each call of the returned function.
        /// </summary>
        public static Func<uint> GetInstantSpeedupCost(string type, float timeLeft)
        {
            SpeedUpParams speedUpParams = GameParams.Instance.SpeedUpParams;
            return () => speedUpParams.GetTimeCost(type, timeLeft);
        }

        /// <summary>
        /// Runs only from a dialog's Yes handler. It builds the cost function at that moment and
        /// hands it to the speed-up screen together with the category and specialization.
        /// </summary>
        static void OnSpeedUpApproved(ITimelineProcess timelineProcess, Sufs speedUpSuf, SpecializationType specializationType = SpecializationType.Unknown)
        {
            Func<uint> cost = GetSpeedUpCostFunc(timelineProcess, speedUpSuf);
            ShowUIScreen.ShowSpeedUpScreenFor(speedUpSuf, cost, specializationType);
        }

        static Func<uint> GetSpeedUpCostFunc(ITimelineProcess timelineProcess, Sufs speedUpSuf)
        {
            // Remaining time is read when this runs, so the cost reflects the time at the Yes
            // click, not at the moment the dialog opened. For example, 90.5 seconds remaining
            // becomes 90.5f; a null process gives 0.
            float timeLeftSec = (float)(timelineProcess?.RemainingTime.TotalSeconds ?? 0);
            return GetInstantSpeedupCost(speedUpSuf.ToString(), timeLeftSec);
        }

        /// <summary>
        /// True when no active construction of that specialization exists. Otherwise the
        /// construction dialog is shown; a null messageLocaleOnFail falls back to the default
        /// building key in ShowDialogConstructionProcessInTheWay.
        /// </summary>
        private static bool CheckIfSpecializationIsFreeFromConstruction(SpecializationType specializationType, string messageLocaleOnFail = null)
        {
            Construction ongoingConstruction = GetOngoingConstructionBySpecialization(specializationType);

            bool hasOngoingConstruction = ongoingConstruction != null;

            if (hasOngoingConstruction)
            {
                ShowDialogConstructionProcessInTheWay(ongoingConstruction, messageLocaleOnFail);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the user can already participate in a corporation; every other
        /// path shows a dialog and returns false. A Base construction in progress without an
        /// AnsibleRing building gets the speed-up offer. All remaining cases offer to open the
        /// AnsibleRing construction screen.
        /// </summary>
        public static bool CheckIfCanShowCorporationWindow()
        {
            User user = GameClient.Instance.User;
            if (user.Corporations.CanParticipateInCorporation)
                return true;

            Construction constructionInProcess = user.Planets.Planet.ConstructionInProgress;
            
            // For a missing key, TryGetValue leaves the out variable null, which the test below
            // relies on.
            user.Planets.Planet.Buildings.TryGetValue("AnsibleRing", out Building ansibleRing);

            if (ansibleRing == null && constructionInProcess != null && constructionInProcess.Params.Specialization == SpecializationType.Base)
            {
                ShowDialogFirstLevelConstructionProcessInTheWay(constructionInProcess);
                return false;
            }

            MainApplication.Instance.DialogManager.Show(type: QUATELORDialogType.YesNo,
                                                        parameters: new YesNoDialogParameters(
                                                            title: string.Empty,
                                                            text: NLocaleSystem.GetString("Corporation_RequireAnsibleRing"),
                                                            buttonYesText: NLocaleSystem.GetString("Common_YesBtn"),
                                                            buttonNoText: NLocaleSystem.GetString("Common_NoBtn"),
                                                            buttonAbortText: string.Empty),
                                                        onFinished: result =>
                                                        {
                                                            YesNoDialogResult dialogResult = (YesNoDialogResult)result;

                                                            if (dialogResult.YesClicked)
                                                            {
                                                                ShowUIScreen.ShowBuildingConstructionScreen("AnsibleRing");
                                                            }
                                                        },
                                                        hideAwaiter: null);

            return false;
        }

        public static void ShowDialogFirstLevelConstructionProcessInTheWay(ITimelineProcess timelineProcess)
        {
            // Uses the generic "already running" key with the Buildings speed-up category and no
            // specialization.
            ShowDialogProcessInTheWay(SpeedUpParams.Sufs.Buildings, timelineProcess, "n_common_msg_alreadyrunning", SpecializationType.Unknown);
        }
        #endregion

        #region DefenceVolume Mehtods

        public static bool HasFreeDefenseVolume()
        {
            // Each parameterless overload in this region reads the current planet from the
            // PlanetProvider.
            return HasFreeDefenseVolume(GameClient.Instance.PlanetProvider.UserPlanet);
        }

        public static bool HasFreeDefenseVolume(UserPlanet userPlanet)
        {
            long currentDefenseVolume = GetCurrentDefenseVolume(userPlanet);
            long defenseVolumeLimit = GetDefenseVolumeLimit(userPlanet);

            // The sum is computed in float, and float.Epsilon vanishes next to any nonzero limit.
            // With limit 100 and current 100, this evaluates 100 < 100, which is false. Only a
            // zero limit is affected: current 0 < Epsilon is true.
            bool hasFree = currentDefenseVolume < (defenseVolumeLimit + float.Epsilon);
            return hasFree;
        }
        public static long GetDefenseVolumeLimit()
        {
            return GetDefenseVolumeLimit(GameClient.Instance.PlanetProvider.UserPlanet);
        }

        public static long GetDefenseVolumeLimit(UserPlanet userPlanet)
        {
            // A null planet yields a zero limit instead of an exception; GetCurrentDefenseVolume
            // does the same.
            if (userPlanet == null)
                return 0;

            // The base limit is the replaceable DefenseUnitsLimit bonus (the cyber plant's), which
            // defaults to 0. The DefenseUnitsLimitBoost bonuses are then applied on top of that base.
            long defenseVolumeLimit =  (long) userPlanet.User.Bonuses.GetBonusReplaceable(BoostTypes.DefenseUnitsLimit, null, 0);
            // The boost is applied to the base after its cast to long, so any fraction in the
            // replaceable bonus is dropped before boosting.
            defenseVolumeLimit = userPlanet.User.Bonuses.ApplyBonusTo(defenseVolumeLimit, BoostTypes.DefenseUnitsLimitBoost);
            return defenseVolumeLimit;
        }

        public static long GetCurrentDefenseVolume()
        {
            return GetCurrentDefenseVolume(GameClient.Instance.PlanetProvider.UserPlanet);
        }

        public static long GetCurrentDefenseVolume(UserPlanet userPlanet)
        {
            if (userPlanet == null)
                return 0;

            // Only Defense-category units count, each adding Params.Units times Count; three units
            // of size 5 add 15. Units in the bunker's fleet are not included here.
            long fleetVolume = userPlanet.Fleet.Units.Sum(u => (u.Params.Category == UnitParams.CategoryType.Defense) ? u.Params.Units * u.Count : 0);

            UnitProductionBuilding unitProductionBuilding = userPlanet.UnitProductionBuildings.GetUnitProductionBuilding(UnitParams.CategoryType.Defense);

            // Every process entity of the Defense production building reserves volume, with no
            // filter on its state. A process of 4 units of size 5 reserves 20.
            long processesVolume = unitProductionBuilding.Entities
                                                         .Sum(p => p.Count * p.Params.Units);

            long currentVolume = fleetVolume + processesVolume;
            return currentVolume;
        }

        public static long GetFreeDefenceVolume()
        {
            long defenceVolumeLimit = GetDefenseVolumeLimit();
            long currentVolume = GetCurrentDefenseVolume();
            // Clamping to the range 0 to int.MaxValue keeps the result from going negative. With
            // limit 50 and current 70 the difference is -20, which becomes 0.
            long difference = SA.Common.MathUtilities.Math.Clamp(defenceVolumeLimit - currentVolume, 0, int.MaxValue);
            return difference;
        }

        public static bool IsEnoughSpaceForDefenceUnits(long unitSize, int count)
        {
            long freeVolume = GetFreeDefenceVolume();
            // Required volume is size times count; size 5 with count 4 needs 20, so exactly 20
            // free is enough.
            long unitVolume = unitSize * count;

            bool isEnough = freeVolume >= unitVolume;
            return isEnough;
        }

        public static int GetDefenceBuildLimitByVolume(long unitSize)
        {
            long freeVolume = GetFreeDefenceVolume();
            // Integer division floors the count: 23 free with size 5 gives 4. A unitSize of 0
            // throws DivideByZeroException.
            long count = freeVolume / unitSize;
            return (int)count;
        }
        #endregion

        #region UnitManufacture methods

        public static long GetProductionQueue(string unitId)
        {
            // Returns the planet's production limit for this unit id, which GetMaxBuildCount
            // divides by the unit size.
            return GameClient.Instance.PlanetProvider.UserPlanet.GetUnitProductionLimit(unitId);
        }

        public static int GetUnitCountOnPlanet(string unitId)
        {
            UserPlanet userPlanet = GameClient.Instance.PlanetProvider.UserPlanet;
            // Counts units of this id in both the planet fleet and the bunker's fleet.
            int unitCount = userPlanet.Fleet.GetUnitCount(unitId) + userPlanet.BunkerBuilding.Fleet.GetUnitCount(unitId);
            return unitCount;
        }

        /// <summary>
        /// An empty id gives 0. The queue limit divided by unit size bounds every unit; Defense
        /// units are also bounded by free volume, others by int.MaxValue. With queue 100, size 4
        /// and 30 free volume, the count is min(25, 7) = 7.
        /// </summary>
        public static int GetMaxBuildCount(string unitId)
        {
            if (string.IsNullOrEmpty(unitId))
                return 0;

            UnitParams unitParams = GameParams.Instance.GetUnitParams(unitId);

            long availableQueue = GetProductionQueue(unitId);

            long countByQueue = availableQueue / unitParams.Units;
            int countByVolume = unitParams.Category == UnitParams.CategoryType.Defense ? GetDefenceBuildLimitByVolume(unitParams.Units) : int.MaxValue;
            int canBuildTotal = (int)System.Math.Min(countByQueue, countByVolume);
            return canBuildTotal;
        }

        public static bool IsDefenceUnit(string unitId)
        {
            UnitParams unitParams = GameParams.Instance.GetUnitParams(unitId);
            // Null params give false rather than throwing.
            bool isDefence = unitParams != null && unitParams.Category == UnitParams.CategoryType.Defense;
            return isDefence;
        }
        #endregion

        #region Fleet methods

        public static long? GetFleetVolumeLimit()
        {
            // Reads the planet through User.Planets.Planet rather than the PlanetProvider, and
            // passes a null limit through unchanged.
            UserPlanet userPlanet = GameClient.Instance.User.Planets.Planet;
            return userPlanet.FlightVolumeLimit;
        }

        #endregion


        #region PrivateMethods

        /// <summary>
        /// Shared by every "process in the way" dialog. On Yes, OnSpeedUpApproved opens the
        /// speed-up screen with a cost computed from the process's remaining time at that moment.
        /// The hide awaiter is bound to the same process that the speed-up targets.
        /// </summary>
        private static void ShowDialogProcessInTheWay(Sufs speedUpSuff, ITimelineProcess timelineProcess, string messageLocaleString, SpecializationType specializationType = SpecializationType.Unknown)
        {
            MainApplication.Instance.DialogManager.Show(type: QUATELORDialogType.YesNo,
                                                        parameters: new YesNoDialogParameters(
                                                            title: string.Empty,
                                                            text: NLocaleSystem.GetString(messageLocaleString),
                                                            buttonYesText: NLocaleSystem.GetString("Common_YesBtn"),
                                                            buttonNoText: NLocaleSystem.GetString("Common_NoBtn"),
                                                            buttonAbortText: string.Empty),
                                                        onFinished: result =>
                                                                          {
                                                                              YesNoDialogResult dialogResult = (YesNoDialogResult)result;

                                                                              if (dialogResult.YesClicked)
                                                                              {
                                                                                  OnSpeedUpApproved(timelineProcess, speedUpSuff, specializationType);
                                                                              }
                                                                          },
                                                        hideAwaiter: new TimelineDialogHideAwaiter(timelineProcess));

        }

        #endregion
    }
}
