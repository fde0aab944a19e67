/*
 * Bundles the events and raisers for a user's planet activity: buildings, research, unit
 * production, unit activation and counts, the bunker, and the repair workshop and warp slots
 * prefixed TWC. Events are declared first and raisers second, and most raisers match one event by
 * name. Several event signatures are narrower than their raisers or use different types, so a
 * subscriber cannot assume it sees every raiser argument.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events
{
    public interface ILocalMapWarnings
    {
        #region Events

        /// <summary>
        /// Carries only the planet and the construction. OnBuildingStart also takes a User, and
        /// this event has no slot for it.
        /// </summary>
        event Action<UserPlanet, Construction> BuildingStartEvent;
        event Action<User, UserPlanet, Construction> BuildingCompletedEvent;
        event Action<User, UserPlanet, Construction> InstantBuildingCompletedEvent;
        event Action<User, UserPlanet, Construction> BuildingUpgradedEvent;

		/// <summary>
		/// Like the other start events, this one has no User slot, even though OnResearchStart
		/// receives a User.
		/// </summary>
		event Action<Research> ResearchStartEvent;
		event Action<User, Research> ResearchCompleteEvent;
		event Action<User, IList<Research>> ResearchesAppliedEvent;

		/// <summary>
		/// Carries only the production, with no User and no planet. OnUnitProductionStart takes no
		/// planet either.
		/// </summary>
		event Action<UnitProduction> UnitProductionStartEvent;
		event Action<User, UserPlanet, UnitProduction> UnitProductionCompleteEvent;
		event Action<User, UserPlanet, IList<UnitProduction>> UnitProductionsAppliedEvent;

		/// <summary>
		/// These unit and bunker events pass only the User. Nothing about what changed travels with
		/// them.
		/// </summary>
		event Action<User> UnitsCountChangedEvent;
		event Action<User> UnitActivatedEvent;

		event Action<User> BunkerUpdateEvent;
		event Action<User> BunkerHideAllEvent;
		event Action<User> BunkerRecallAllEvent;
		event Action<User> BunkerUpdateFailedEvent;

        event Action<User, UnitRepair> TWCRepairWorkshopReviveStartEvent;
        event Action<User, UnitRepair> TWCRepairWorkshopReviveCompleteEvent;
        event Action<User, IList<UnitRepair>> TWCRepairWorkshopRevivesAppliedEvent;
        /// <summary>
        /// UnitInfo is namespace-qualified here and in OnTWCRepairWorkshopUnitsAdded. The raiser
        /// takes a List, while this event exposes the units as an IList.
        /// </summary>
        event Action<User, IList<Storable.UserLogic.UnitInfo>> TWCRepairWorkshopUnitsAddedEvent;
        /// <summary>
        /// The two longs are the previous total space and then the new total space, the order that
        /// OnTWCRepairWorkshopTotalSpaceChanged uses.
        /// </summary>
        event Action<User, long, long> TWCRepairWorkshopTotalSpaceChangedEvent;

        event Action<User, List<Modules.UserLogic.TWC.WarpSlot>> TWCSlotsAmountChangedEvent;
        event Action<User, TWC.WarpSlot> TWCSlotUnitsMovedEvent;
        /// <summary>
        /// Pairs by name with OnTWCSlotQueueChanged, although the event's name uses Change rather
        /// than Changed.
        /// </summary>
        event Action<User, List<TWC.WarpSlot>> TWCSlotQueueChangeEvent;
        event Action<User, TWC.WarpSlot> TWCSlotUnlockedEvent;
        event Action<User, TWC.WarpSlot> TWCSlotLockedEvent;

        #endregion

        #region Event raisers

        void OnBuildingStart(User user, UserPlanet userPlanet, Construction construction);
        void OnBuildingCompleted(User user, UserPlanet userPlanet, Construction construction);
        void OnInstantBuildingComplete(User user, UserPlanet userPlanet, Construction construction);
        void OnBuildingUpgraded(User user, UserPlanet userPlanet, Construction construction);
        /// <summary>
        /// OnBuildingCancel and OnResearchCancel have no event declared in this interface.
        /// </summary>
        void OnBuildingCancel(User user, Construction building);

        void OnResearchStart(User user, Research newResearch);
        void OnResearchComplete(User user, Research research);
        void OnResearchesApplied(User user, IList<Research> researches);
        void OnResearchCancel(User user, Research research);

        void OnUnitProductionStart(User user, UnitProduction unitProduction);
        void OnUnitProductionComplete(User user, UserPlanet userPlanet, UnitProduction unitProduction);
        void OnUnitProductionsApplied(User user, UserPlanet userPlanet, IList<UnitProduction> unitProductions);

        void OnUnitsCountChanged(User user);
        void OnUnitActivated(User user);

        void OnBunkerUpdate(User user);
        void OnBunkerHideAll(User user);
        void OnBunkerRecallAll(User user);
        void OnBunkerUpdateFailed(User user);

        void OnTWCRepairWorkshopReviveStart(User user, UnitRepair unitRepair);
        void OnTWCRepairWorkshopReviveComplete(User user, UnitRepair unitRepair);
        /// <summary>
        /// The parameter is named unitProductions, but it holds UnitRepair entries.
        /// </summary>
        void OnTWCRepairWorkshopRevivesApplied(User user, IList<UnitRepair> unitProductions);
        void OnTWCRepairWorkshopUnitsAdded(User user, List<Storable.UserLogic.UnitInfo> units);
        void OnTWCRepairWorkshopTotalSpaceChanged(User user, long previousTotalSpace, long totalSpace);

        void OnTWCSlotUnitsMoved(User user, WarpSlot warpSlot);
        void OnTWCSlotUnlocked(User user, WarpSlot warpSlot);
        void OnTWCSlotLocked(User user, WarpSlot warpSlot);
        void OnTWCSlotQueueChanged(User user, List<WarpSlot> slotQueue);
        void OnTWCSlotsAmountChanged(User user, List<WarpSlot> warpSlots);

        #endregion
    }
}
