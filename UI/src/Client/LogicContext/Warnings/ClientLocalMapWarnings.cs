/*
 * Turns local-map logic notifications into client UI reactions. Every override calls its base
 * handler first. It then raises the parameterless AnyLocalMapChange event. The building overrides
 * go through OnBuildingStateChanged, so they also raise BuildingStateChanged with the construction
 * that changed. Building, research and unit production completions show a green info popup with
 * localized text, but only when the task finished normally, not when it was sped up or completed
 * instantly. Compressor upgrades also send a statistics event.
 */
using System;
using System.Collections.Generic;
using Core;
using Core.Statistics;
using QUATELOR.Popups;
using RTPIDefs = QUATELOR.Popups.PopupParamsBase.PopupParamsType;

using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using UI.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using SA.Shared.Client.Context;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace Client.LogicContext.Warnings
{
    public sealed class ClientLocalMapWarnings : BaseLocalMapWarnings
    {
        /// <summary>
        /// Carries the construction whose state changed. It is raised only by
        /// OnBuildingStateChanged, and AnyLocalMapChange always follows it.
        /// </summary>
        public event Action<Construction> BuildingStateChanged;
        /// <summary>
        /// Raised by every override in this class, directly or through OnBuildingStateChanged. It
        /// carries no data, so listeners must read the current state again themselves.
        /// </summary>
        public event Action AnyLocalMapChange;
    
        #region Buildings
        public override void OnBuildingStart(User user, UserPlanet userPlanet, Construction construction)
        {
            base.OnBuildingStart(user, userPlanet, construction);
            OnBuildingStateChanged(construction);
        }

        public override void OnBuildingUpgraded(User user, UserPlanet userPlanet, Construction construction)
        {
            base.OnBuildingUpgraded(user, userPlanet, construction);
            // A sped-up or instant upgrade gets no popup. OnBuildingStateChanged below still runs
            // in every case, so listeners are notified either way.
            if (!construction.WasSpedUp && !construction.WasCompletedInstantly)
            {
                string message = QUATELOR.Localization.NLocaleSystem.GetString("Popup_BuildingUpgraded");
                // The localized template takes the building's display name as the first argument
                // and the new construction level as the second.
                message = string.Format(message, CommonUIHelpers.GetEntityName(construction.Params), construction.Level);
                MainApplication.Instance.UIPopupSystem.CreateGreenInfoPopup(message, UIPopupSystem.PopupPriority.Normal, RTPIDefs.Unknown);
            }
            OnBuildingStateChanged(construction);

            // This runs after the popup and the change events. It reports the user's level, not
            // the building's level.
            if (construction.Params.Specialization == BuildingParams.SpecializationType.Compressor)
                StatisticsHelper
                    .SendEvent(
                        StatisticsClientEvent.Mcc,
                        StatisticsClientEventParam.Level,
                        user.Level);
        }

        public override void OnBuildingCompleted(User user, UserPlanet userPlanet, Construction construction)
        {
            base.OnBuildingCompleted(user, userPlanet, construction);
            if (!construction.WasSpedUp && !construction.WasCompletedInstantly)
            {
                string message = QUATELOR.Localization.NLocaleSystem.GetString("Popup_ConstructionComplete");
                message = string.Format(message, CommonUIHelpers.GetEntityName(construction.Params));
                MainApplication.Instance.UIPopupSystem.CreateGreenInfoPopup(message, UIPopupSystem.PopupPriority.Normal, RTPIDefs.Unknown);
            }
            OnBuildingStateChanged(construction);
        }

        /// <summary>
        /// An instant completion shows no popup. It only raises the two change events.
        /// </summary>
        public override void OnInstantBuildingComplete(User user, UserPlanet userPlanet, Construction construction)
        {
            base.OnInstantBuildingComplete(user, userPlanet, construction);
            OnBuildingStateChanged(construction);
        }

        /// <summary>
        /// Cancelling a construction still passes the construction to BuildingStateChanged, so
        /// listeners can refresh that building.
        /// </summary>
        public override void OnBuildingCancel(User user, Construction construction)
        {
            base.OnBuildingCancel(user, construction);
            OnBuildingStateChanged(construction);
        }

        public override void OnResearchComplete(User user, Research research)
        {
            base.OnResearchComplete(user, research);

            if (!research.WasSpedUp && !research.WasCompletedInstantly)
            {
                // The message uses the localized tech name, looked up under the key "Tech_Name_"
                // plus the research params id, together with the research level.
                string message = string.Format(QUATELOR.Localization.NLocaleSystem.GetString("Popup_ResearchCompleted"),
                    QUATELOR.Localization.NLocaleSystem.GetString("Tech_Name_" + research.Params.Id), research.Level);
                message = string.Format(message, CommonUIHelpers.GetEntityName(research.Params), research.Level);
                MainApplication.Instance.UIPopupSystem.CreateGreenInfoPopup(message, UIPopupSystem.PopupPriority.Normal, RTPIDefs.Unknown);
            }
            // Research completion does not raise BuildingStateChanged, only the generic map change
            // event.
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnUnitProductionComplete(User user, UserPlanet userPlanet, UnitProduction unitProduction)
        {
            base.OnUnitProductionComplete(user, userPlanet, unitProduction);
            if (!unitProduction.WasSpedUp && !unitProduction.WasCompletedInstantly)
            {
                // The popup text combines the unit name, looked up under "Unit_Name_" plus the
                // unit params id, with the number of units produced.
                string message = string.Format(QUATELOR.Localization.NLocaleSystem.GetString("Popup_FleetConstructed"),
                    QUATELOR.Localization.NLocaleSystem.GetString("Unit_Name_" + unitProduction.Params.Id), unitProduction.Count);
                MainApplication.Instance.UIPopupSystem.CreateGreenInfoPopup(message, UIPopupSystem.PopupPriority.Normal, RTPIDefs.Unknown);
            }
            AnyLocalMapChange.NullCheckInvoke();
        }
    
        /// <summary>
        /// BuildingStateChanged is raised before AnyLocalMapChange. Building-specific listeners
        /// therefore update before the generic ones.
        /// </summary>
        private void OnBuildingStateChanged(Construction construction)
        {
            BuildingStateChanged.NullCheckInvoke(construction);
            AnyLocalMapChange.NullCheckInvoke();
        }
    #endregion

        #region Research
        public override void OnResearchCancel(User user, Research research)
        {
            base.OnResearchCancel(user, research);
            AnyLocalMapChange.NullCheckInvoke();
        }
    #endregion

        #region UnitProduction
        public override void OnUnitProductionStart(User user, UnitProduction unitProduction)
        {
            base.OnUnitProductionStart(user, unitProduction);
            AnyLocalMapChange.NullCheckInvoke();
        }
    #endregion

        #region ResFragment
        /// <summary>
        /// All bunker handlers raise the same generic event, including the failed update. After a
        /// failure the UI is still asked to refresh.
        /// </summary>
        public override void OnBunkerUpdate(User user)
        {
            base.OnBunkerUpdate(user);
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnBunkerHideAll(User user)
        {
            base.OnBunkerHideAll(user);
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnBunkerRecallAll(User user)
        {
            base.OnBunkerRecallAll(user);
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnBunkerUpdateFailed(User user)
        {
            base.OnBunkerUpdateFailed(user);
            AnyLocalMapChange.NullCheckInvoke();
        }
    #endregion

        #region TWC Repair Workshop
        /// <summary>
        /// The repair workshop handlers pass their arguments to the base and then only raise the
        /// generic change event. The space values and unit lists are not forwarded to listeners.
        /// </summary>
        public override void OnTWCRepairWorkshopUnitsAdded(User user, List<SA.Shared.Logic.Storable.UserLogic.UnitInfo> units)
        {
            base.OnTWCRepairWorkshopUnitsAdded(user, units);
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnTWCRepairWorkshopTotalSpaceChanged(User user, long previousTotalSpace, long totalSpace)
        {
            base.OnTWCRepairWorkshopTotalSpaceChanged(user, previousTotalSpace, totalSpace);
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnTWCRepairWorkshopReviveComplete(User user, UnitRepair unitRepair)
        {
            base.OnTWCRepairWorkshopReviveComplete(user, unitRepair);
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnTWCRepairWorkshopRevivesApplied(User user, IList<UnitRepair> unitProductions)
        {
            base.OnTWCRepairWorkshopRevivesApplied(user, unitProductions);
            AnyLocalMapChange.NullCheckInvoke();
        }
    #endregion

    #region TWC Slot
        /// <summary>
        /// The warp slot handlers all raise the same parameterless event. A listener cannot tell a
        /// move, unlock, lock, queue change or count change apart.
        /// </summary>
        public override void OnTWCSlotUnitsMoved(User user, WarpSlot warpSlot)
        {
            base.OnTWCSlotUnitsMoved(user, warpSlot);
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnTWCSlotUnlocked(User user, WarpSlot warpSlot)
        {
            base.OnTWCSlotUnlocked(user, warpSlot);
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnTWCSlotLocked(User user, WarpSlot warpSlot)
        {
            base.OnTWCSlotLocked(user, warpSlot);
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnTWCSlotQueueChanged(User user, List<WarpSlot> slotQueue)
        {
            base.OnTWCSlotQueueChanged(user, slotQueue);
            AnyLocalMapChange.NullCheckInvoke();
        }

        public override void OnTWCSlotsAmountChanged(User user, List<WarpSlot> warpSlots)
        {
            base.OnTWCSlotsAmountChanged(user, warpSlots);
            AnyLocalMapChange.NullCheckInvoke();
        }
    #endregion
    }
}
