/*
 * Relays local-map notifications about buildings, research, unit production, the bunker, the TWC
 * repair workshop and warp slots to subscribers as C# events. Each On method raises its matching
 * event synchronously on the caller's thread, so handlers run in subscription order before the
 * method returns. For the null-conditional calls, a handler that throws stops the later handlers
 * and the exception reaches the caller. Most methods are virtual so a subclass can add behaviour;
 * the non-virtual ones keep this base behaviour. Nothing is stored apart from the subscriber lists
 * of the events.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using TWC = SA.Shared.Logic.Modules.UserLogic.TWC;

namespace SA.Shared.Client.Context
{
    public class BaseLocalMapWarnings : ILocalMapWarnings
    {
        /// <summary>
        /// Unlike the other building events, this signature has no User, so start handlers get only
        /// the planet and the construction.
        /// </summary>
        public event Action<UserPlanet, Construction> BuildingStartEvent;
        public event Action<User, UserPlanet, Construction> BuildingCompletedEvent;
        public event Action<User, UserPlanet, Construction> InstantBuildingCompletedEvent;
        public event Action<User, UserPlanet, Construction> BuildingUpgradedEvent;
        /// <summary>
        /// The start events for research and unit production likewise leave out the User that their
        /// On methods receive.
        /// </summary>
        public event Action<Research> ResearchStartEvent;
        public event Action<User, Research> ResearchCompleteEvent;
        public event Action<User, IList<Research>> ResearchesAppliedEvent;
        public event Action<UnitProduction> UnitProductionStartEvent;
        public event Action<User, UserPlanet, UnitProduction> UnitProductionCompleteEvent;
        public event Action<User, UserPlanet, IList<UnitProduction>> UnitProductionsAppliedEvent;
        public event Action<User> UnitsCountChangedEvent;
        public event Action<User> UnitActivatedEvent;
        public event Action<User> BunkerUpdateEvent;
        public event Action<User> BunkerRecallAllEvent;
        public event Action<User> BunkerHideAllEvent;
        public event Action<User> BunkerUpdateFailedEvent;
        public event Action<User, UnitRepair> TWCRepairWorkshopReviveStartEvent;
        public event Action<User, UnitRepair> TWCRepairWorkshopReviveCompleteEvent;
        public event Action<User, IList<UnitRepair>> TWCRepairWorkshopRevivesAppliedEvent;
        public event Action<User, IList<UnitInfo>> TWCRepairWorkshopUnitsAddedEvent;
        /// <summary>
        /// Handlers get the user, then the total space before the change, then the total after it.
        /// </summary>
        public event Action<User, long, long> TWCRepairWorkshopTotalSpaceChangedEvent;
        public event Action<User, TWC.WarpSlot> TWCSlotUnitsMovedEvent;
        public event Action<User, TWC.WarpSlot> TWCSlotUnlockedEvent;
        public event Action<User, TWC.WarpSlot> TWCSlotLockedEvent;
        public event Action<User, List<TWC.WarpSlot>> TWCSlotQueueChangeEvent;
        public event Action<User, List<TWC.WarpSlot>> TWCSlotsAmountChangedEvent;

        /// <summary>
        /// Drops the user argument to match BuildingStartEvent.
        /// </summary>
        public virtual void OnBuildingStart(User user, UserPlanet userPlanet, Construction construction)
        {
            BuildingStartEvent?.Invoke(userPlanet, construction);
        }

        public virtual void OnBuildingCompleted(User user, UserPlanet userPlanet, Construction construction)
        {
            BuildingCompletedEvent?.Invoke(user, userPlanet, construction);
        }

        public virtual void OnInstantBuildingComplete(User user, UserPlanet userPlanet, Construction construction)
        {
            InstantBuildingCompletedEvent?.Invoke(user, userPlanet, construction);
        }

        public virtual void OnBuildingUpgraded(User user, UserPlanet userPlanet, Construction construction)
        {
            BuildingUpgradedEvent?.Invoke(user, userPlanet, construction);
        }

        /// <summary>
        /// Raises no event and does nothing here, so cancel handling exists only if a subclass
        /// overrides it.
        /// </summary>
        public virtual void OnBuildingCancel(User user, Construction building)
        {
        }

        public virtual void OnResearchStart(User user, Research newResearch)
        {
            ResearchStartEvent?.Invoke(newResearch);
        }

        /// <summary>
        /// Empty for the same reason as OnBuildingCancel.
        /// </summary>
        public virtual void OnResearchCancel(User user, Research research)
        {
        }

        public virtual void OnResearchComplete(User user, Research research)
        {
            ResearchCompleteEvent?.Invoke(user, research);
        }

        public void OnResearchesApplied(User user, IList<Research> researches)
        {
            // Goes through the SafeInvoke extension from Utilities instead of the null-conditional
            // call, so that helper decides what happens when there are no subscribers or a handler
            // throws.
            ResearchesAppliedEvent.SafeInvoke(user, researches);
        }

        public virtual void OnUnitProductionStart(User user, UnitProduction unitProduction)
        {
            UnitProductionStartEvent?.Invoke(unitProduction);
        }

        public virtual void OnUnitProductionComplete(User user, UserPlanet userPlanet, UnitProduction unitProduction)
        {
            UnitProductionCompleteEvent?.Invoke(user, userPlanet, unitProduction);
        }

        public void OnUnitProductionsApplied(User user, UserPlanet userPlanet, IList<UnitProduction> unitProductions)
        {
            // Copies the delegate to a local before the null test, so an unsubscribe on another
            // thread between the test and the call cannot leave a null call; the ?.Invoke form
            // used elsewhere gives the same guarantee.
            Action<User, UserPlanet, IList<UnitProduction>> temp = UnitProductionsAppliedEvent;
            if (temp != null)
            {
                temp(user, userPlanet, unitProductions);
            }
        }

        /// <summary>
        /// This method and OnUnitActivated are non-virtual, so a subclass cannot alter what they
        /// raise.
        /// </summary>
        public void OnUnitsCountChanged(User user)
        {
            UnitsCountChangedEvent?.Invoke(user);
        }

        public void OnUnitActivated(User user)
        {
            UnitActivatedEvent?.Invoke(user);
        }

        public virtual void OnBunkerUpdate(User user)
        {
            BunkerUpdateEvent?.Invoke(user);
        }

        public virtual void OnBunkerHideAll(User user)
        {
            BunkerHideAllEvent?.Invoke(user);
        }

        public virtual void OnBunkerRecallAll(User user)
        {
            BunkerRecallAllEvent?.Invoke(user);
        }

        public virtual void OnBunkerUpdateFailed(User user)
        {
            BunkerUpdateFailedEvent?.Invoke(user);
        }

        public void OnTWCRepairWorkshopReviveStart(User user, UnitRepair unitRepair)
        {
            TWCRepairWorkshopReviveStartEvent?.Invoke(user, unitRepair);
        }

        /// <summary>
        /// The List is handed to handlers as the same object typed as IList, so a handler that
        /// edits it changes the caller's list.
        /// </summary>
        public virtual void OnTWCRepairWorkshopUnitsAdded(User user, List<UnitInfo> units)
        {
            TWCRepairWorkshopUnitsAddedEvent?.Invoke(user, units);
        }

        public virtual void OnTWCRepairWorkshopTotalSpaceChanged(User user, long previousTotalSpace, long totalSpace)
        {
            // The previous total comes before the new one; for example, growing from 10 to 15
            // passes (user, 10, 15) through SafeInvoke.
            TWCRepairWorkshopTotalSpaceChangedEvent.SafeInvoke(user, previousTotalSpace, totalSpace);
        }
        
        public virtual void OnTWCRepairWorkshopReviveComplete(User user, UnitRepair unitRepair)
        {
            TWCRepairWorkshopReviveCompleteEvent?.Invoke(user, unitRepair);
        }

        public virtual void OnTWCRepairWorkshopRevivesApplied(User user, IList<UnitRepair> unitProductions)
        {
            // Also routed through SafeInvoke, as in OnResearchesApplied.
            TWCRepairWorkshopRevivesAppliedEvent.SafeInvoke(user, unitProductions);
        }

        public virtual void OnTWCSlotUnitsMoved(User user, TWC.WarpSlot warpSlot)
        {
            TWCSlotUnitsMovedEvent?.Invoke(user, warpSlot);
        }

        public virtual void OnTWCSlotUnlocked(User user, TWC.WarpSlot warpSlot)
        {
            TWCSlotUnlockedEvent?.Invoke(user, warpSlot);
        }

        public virtual void OnTWCSlotLocked(User user, TWC.WarpSlot warpSlot)
        {
            TWCSlotLockedEvent?.Invoke(user, warpSlot);
        }

        /// <summary>
        /// Handlers receive the caller's queue list itself, not a snapshot of it.
        /// </summary>
        public virtual void OnTWCSlotQueueChanged(User user, List<TWC.WarpSlot> slotQueue)
        {
            TWCSlotQueueChangeEvent?.Invoke(user, slotQueue);
        }

        public virtual void OnTWCSlotsAmountChanged(User user, List<TWC.WarpSlot> warpSlots)
        {
            // Uses SafeInvoke, unlike the other warp slot methods.
            TWCSlotsAmountChangedEvent.SafeInvoke(user, warpSlots);
        }
    }
}
