/*
 * Relays game-state notifications from the client logic's warning and state-change sources to
 * UI-facing C# events, so UI code can listen to a single monitor object. Subscribe attaches a
 * handler to each source event, and Unsubscribe detaches the same handlers. Most handlers re-raise
 * one event, often dropping the User or planet argument. A few fan out: a first-level building
 * completion also raises the general completion event, and defenses, home-returning flights,
 * bunker updates, finished revives and applied unit productions also raise
 * OnPlanetUnitsCountChanged. ReloadValues caches the user's planet for listeners.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Utilities;
using UserPlanetLogic = SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace Client.Monitors
{
    /// <summary>
    /// Protected virtual handlers let a subclass change what a source event turns into; the private
    /// ones cannot be overridden.
    /// </summary>
    public class GameEventsMonitor: EventsMonitor
    {
        public event Action<Research> OnResearchStarted;
        public event Action<Research> OnResearchCompleted;
        public event Action<User, IList<Research>> OnResearchApplied;
        public event Action<MemberCorporationInfo> OnCorporationJoined;
        public event Action<IBasicCorporationInfo, CorporationMemberRemovalReason> OnCorporationEvicted;
        public event Action<MemberCorporationInfo, CorporationMemberInfo> OnCorporationUpdated;
        public event Action<User, UserPlanetLogic.UserPlanet, Construction> OnBuildingStarted;
        public event Action<User, UserPlanetLogic.UserPlanet, Construction> OnBuildingCompleted;
        public event Action<User, UserPlanetLogic.UserPlanet, Construction> OnBuildingFirstLevelCompleted;
        public event Action<UserPlanetLogic.UnitProduction> OnUnitProductionStarted;
        public event Action<UserPlanetLogic.UnitProduction> OnUnitProductionCompleted;
        public event Action<IList<UserPlanetLogic.UnitProduction>> OnUnitProductionApplied;
        public event Action OnUnitActivated;
        public event Action<UnitRepair> OnTwcRepairWorkshopReviveStarted;
        public event Action<User, UnitRepair> TWCRepairWorkshopReviveCompleted;
        public event Action<IList<UnitRepair>> OnTwcRepairWorkshopReviveApplied;
        public event Action<List<WarpSlot>> OnTwcSlotQueueChanged;
        public event Action<IList<UnitInfo>> OnTwcRepairWorkshopUnitsAdded;
        public event Action<Resources,AddResourcesReason> OnResourcesIncome;
        public event Action<Resources,RemoveResourcesReason> OnResourcesLoss;
        public event Action<BattleReport> OnDefended;
        public event Action<User> OnBunkerUpdated;
        public event Action<User, Flight> OnFlightToHomeDone;
        public event Action OnPlanetUnitsCountChanged;
        public event Action<long, long> OnPowerValueChanged;
        /// <summary>
        /// Starts with an empty handler, and code outside the class can only add or remove its own
        /// delegates, so the field is never null and PromoBought can call Invoke directly.
        /// </summary>
        public event Action<UserPromo> OnPromoBought = p => { };
        public event Action<Buff> OnBuffDone;
        public event Action<PlanetId, PlanetId> OnTeleported;
        /// <summary>
        /// Holds whatever User.Planets.Planet was at the last ReloadValues; no event handled in
        /// this class refreshes it, and it can be null.
        /// </summary>
        [CanBeNull] public UserPlanetLogic.UserPlanet UserPlanet { get; private set; }

        protected override void ReloadValues()
        {
            // The base reload runs first, so the planet is read from User as it stands after that
            // reload.
            base.ReloadValues();
            UserPlanet = User.Planets.Planet;
        }

    /// <summary>
    /// Attaches to the sources with no null checks, unlike Unsubscribe, so every source must exist
    /// when this runs. Each handler added here needs the matching removal in Unsubscribe;
    /// method-group delegates for the same method on the same instance compare equal, which is what
    /// lets -= find them.
    /// </summary>
    protected override void Subscribe()
    {
      LocalMapWarnings.BuildingStartEvent += BuildingStarted;
      // The completed source goes to the first-level handler and the upgraded source goes to
      // BuildingUpgraded; both paths end in OnBuildingCompleted.
      LocalMapWarnings.BuildingCompletedEvent += BuildingFirstLevelCompleted;
      LocalMapWarnings.BuildingUpgradedEvent += BuildingUpgraded;
      LocalMapWarnings.ResearchStartEvent += ResearchStarted;
      LocalMapWarnings.ResearchCompleteEvent += ResearchCompleted;
      LocalMapWarnings.ResearchesAppliedEvent += ResearchApplied;

      LocalMapWarnings.UnitProductionStartEvent += UnitProductionStarted;
      LocalMapWarnings.UnitProductionCompleteEvent += UnitProductionCompleted;
      LocalMapWarnings.UnitProductionsAppliedEvent += UnitProductionApplied;
      LocalMapWarnings.UnitActivatedEvent += UnitActivated;

      LocalMapWarnings.TWCRepairWorkshopReviveStartEvent += TwcRepairWorkshopReviveStarted;
      LocalMapWarnings.TWCRepairWorkshopReviveCompleteEvent += TwcRepairWorkshopReviveCompleted;
      LocalMapWarnings.TWCRepairWorkshopRevivesAppliedEvent += TwcRepairWorkshopReviveApplied;
      LocalMapWarnings.TWCRepairWorkshopUnitsAddedEvent += TwcRepairWorkshopUnitsAdded;
      LocalMapWarnings.TWCSlotQueueChangeEvent += TwcSlotQueueChanged;

      LocalMapWarnings.BunkerUpdateEvent += BunkerUpdated;

      CorporationWarnings.CorporationJoinedEvent += CorporationJoined;
      CorporationWarnings.RemovedFromCorporationEvent += RemovedFromCorporation;
      CorporationWarnings.CorporationUpdatedEvent += CorporationUpdated;

      UserStateChangeEvents.ResourcesIncomeEvent += ResourcesAdded;
      UserStateChangeEvents.ResourcesLossEvent += ResourcesRemoved;

      UserWarnings.PowerValueChanged += PowerValueChanged;
      UserWarnings.PromoBought += PromoBought;
      GlobalMapWarnings.DefendEvent += Defended;
      GlobalMapWarnings.FlightToHomeDoneEvent += FlightToHomeDone;
      GlobalMapWarnings.TeleportEvent += Teleported;
      BuffWarnings.BuffDoneEvent += BuffDone;
    }

    protected override void Unsubscribe()
    {
      // The sources come from the logic context, as in Subscribe, so only a missing logic context
      // skips the teardown; a missing user context does not.
      if (GameClientController == null
          || GameClientController.LogicContext == null)
      {
        return;
      }

      // Each source is checked on its own, so one absent source does not stop the others from
      // being detached.
      if (LocalMapWarnings != null)
      {
        LocalMapWarnings.BuildingStartEvent -= BuildingStarted;
        LocalMapWarnings.BuildingCompletedEvent -= BuildingFirstLevelCompleted;
        LocalMapWarnings.BuildingUpgradedEvent -= BuildingUpgraded;
        LocalMapWarnings.ResearchStartEvent -= ResearchStarted;
        LocalMapWarnings.ResearchCompleteEvent -= ResearchCompleted;
        LocalMapWarnings.ResearchesAppliedEvent -= ResearchApplied;

        LocalMapWarnings.UnitProductionStartEvent -= UnitProductionStarted;
        LocalMapWarnings.UnitProductionCompleteEvent -= UnitProductionCompleted;
        LocalMapWarnings.UnitProductionsAppliedEvent -= UnitProductionApplied;
        LocalMapWarnings.UnitActivatedEvent -= UnitActivated;

        LocalMapWarnings.TWCRepairWorkshopReviveStartEvent -= TwcRepairWorkshopReviveStarted;
        LocalMapWarnings.TWCRepairWorkshopReviveCompleteEvent -= TwcRepairWorkshopReviveCompleted;
        LocalMapWarnings.TWCRepairWorkshopRevivesAppliedEvent -= TwcRepairWorkshopReviveApplied;
        LocalMapWarnings.TWCRepairWorkshopUnitsAddedEvent -= TwcRepairWorkshopUnitsAdded;
        LocalMapWarnings.TWCSlotQueueChangeEvent -= TwcSlotQueueChanged;

        LocalMapWarnings.BunkerUpdateEvent -= BunkerUpdated;
      }

      if (CorporationWarnings != null)
      {
        CorporationWarnings.CorporationJoinedEvent -= CorporationJoined;
        CorporationWarnings.RemovedFromCorporationEvent -= RemovedFromCorporation;
        CorporationWarnings.CorporationUpdatedEvent -= CorporationUpdated;
      }

      if (UserWarnings != null)
      {
        UserWarnings.PowerValueChanged -= PowerValueChanged;
        UserWarnings.PromoBought -= PromoBought;
      }

      if (UserStateChangeEvents != null)
      {
        UserStateChangeEvents.ResourcesIncomeEvent -= ResourcesAdded;
        UserStateChangeEvents.ResourcesLossEvent -= ResourcesRemoved;
      }

      if (GlobalMapWarnings != null)
      {
        GlobalMapWarnings.DefendEvent -= Defended;
        GlobalMapWarnings.FlightToHomeDoneEvent -= FlightToHomeDone;
        GlobalMapWarnings.TeleportEvent -= Teleported;
      }

      if (BuffWarnings != null)
      {
        BuffWarnings.BuffDoneEvent -= BuffDone;
      }
    }
    
    private void Teleported(PlanetId oldPlanetId, PlanetId newPlanetId)
    {
      OnTeleported.NullCheckInvoke(oldPlanetId, newPlanetId);
    }

    private void PowerValueChanged(long powerPrevious, long powerNew)
    {
      OnPowerValueChanged.NullCheckInvoke(powerPrevious, powerNew);
    }

    /// <summary>
    /// No null check is needed because OnPromoBought always keeps its initial empty handler.
    /// </summary>
    protected virtual void PromoBought(UserPromo promo)
    {
      OnPromoBought.Invoke(promo);
    }

    /// <summary>
    /// The source's user is ignored, and the queue is passed on by reference, so listeners get the
    /// same list object the source sent.
    /// </summary>
    protected virtual void TwcSlotQueueChanged(User user, List<WarpSlot> queue)
    {
      OnTwcSlotQueueChanged.SafeInvoke(queue);
    }

    protected virtual void TwcRepairWorkshopUnitsAdded(User user, IList<UnitInfo> unitsAdded)
    {
      OnTwcRepairWorkshopUnitsAdded.SafeInvoke(unitsAdded);
    }

    /// <summary>
    /// Shared end point for first-level completions and upgrades, so OnBuildingCompleted listeners
    /// see both; overriding this method changes both paths.
    /// </summary>
    protected virtual void BuildingCompleted(User user, UserPlanetLogic.UserPlanet userPlanet, Construction building)
    {
      OnBuildingCompleted.SafeInvoke(user, userPlanet, building);
    }

    private void BuildingUpgraded(User user, UserPlanetLogic.UserPlanet userPlanet, Construction building)
    {
      BuildingCompleted(user, userPlanet, building);
    }

    /// <summary>
    /// The source passes no user, so the monitor's own User is sent along with the planet and
    /// construction.
    /// </summary>
    private void BuildingStarted(UserPlanetLogic.UserPlanet userPlanet, Construction construction)
    {
      OnBuildingStarted.SafeInvoke(User, userPlanet, construction);
    }

    private void BuffDone(Buff buff)
    {
      OnBuffDone.SafeInvoke(buff);
    }

    protected virtual void ResearchCompleted(User user, Research research)
    {
      OnResearchCompleted.SafeInvoke(research);
    }

    protected virtual void ResearchStarted(Research research)
    {
      OnResearchStarted.SafeInvoke(research);
    }

    protected virtual void CorporationJoined(MemberCorporationInfo memberCorporationInfo)
    {
      OnCorporationJoined.SafeInvoke(memberCorporationInfo);
    }

    protected virtual void RemovedFromCorporation(IBasicCorporationInfo basicCorporationInfo,
      CorporationMemberRemovalReason corporationMemberRemovalReason)
    {
      OnCorporationEvicted.SafeInvoke(basicCorporationInfo, corporationMemberRemovalReason);
    }

    protected virtual void CorporationUpdated(MemberCorporationInfo memberCorporationInfo,
      CorporationMemberInfo memberInfo)
    {
      OnCorporationUpdated.SafeInvoke(memberCorporationInfo, memberInfo);
    }

    protected virtual void ResearchApplied(User user, IList<Research> researches)
    {
      OnResearchApplied.SafeInvoke(user, researches);
    }

    /// <summary>
    /// Raises the specific event before the general one, so a listener on both sees the first-level
    /// event first. For a new building the order is OnBuildingFirstLevelCompleted, then
    /// OnBuildingCompleted; for an upgrade only OnBuildingCompleted is raised.
    /// </summary>
    protected virtual void BuildingFirstLevelCompleted(User user, UserPlanetLogic.UserPlanet userPlanet,
      Construction building)
    {
      OnBuildingFirstLevelCompleted.SafeInvoke(user, userPlanet, building);
      BuildingCompleted(user, userPlanet, building);
    }

    private void ResourcesAdded(Resources resourcesAdded, AddResourcesReason reason)
    {
      OnResourcesIncome.SafeInvoke(resourcesAdded, reason);
    }

    private void ResourcesRemoved(Resources resourcesRemoved, RemoveResourcesReason reason)
    {
      OnResourcesLoss.SafeInvoke(resourcesRemoved,reason);
    }

    /// <summary>
    /// After the battle report goes out, a parameterless unit-count signal follows, so listeners
    /// must re-read the counts themselves.
    /// </summary>
    private void Defended(BattleReport battleReport)
    {
      OnDefended.SafeInvoke(battleReport);
      OnPlanetUnitsCountChanged.SafeInvoke();
    }

    protected virtual void UnitProductionStarted(UserPlanetLogic.UnitProduction unitProduction)
    {
      OnUnitProductionStarted.SafeInvoke(unitProduction);
    }

    /// <summary>
    /// Only the production is forwarded; the user and planet are dropped.
    /// </summary>
    protected virtual void UnitProductionCompleted(User user, UserPlanetLogic.UserPlanet userPlanet,
      UserPlanetLogic.UnitProduction unitProduction)
    {
      OnUnitProductionCompleted.SafeInvoke(unitProduction);
    }

    /// <summary>
    /// Unlike the other unit-count paths, which invoke OnPlanetUnitsCountChanged directly, this one
    /// goes through the virtual PlanetUnitsCountChanged, so an override of that method affects only
    /// this path.
    /// </summary>
    protected virtual void UnitProductionApplied(User user, UserPlanetLogic.UserPlanet userPlanet,
      IList<UserPlanetLogic.UnitProduction> unitProduction)
    {
      OnUnitProductionApplied.SafeInvoke(unitProduction);
      PlanetUnitsCountChanged();
    }

    /// <summary>
    /// The user argument is dropped; OnUnitActivated carries no data.
    /// </summary>
    protected virtual void UnitActivated(User obj)
    {
      OnUnitActivated.SafeInvoke();
    }

    /// <summary>
    /// Listeners of OnPlanetUnitsCountChanged are told after OnFlightToHomeDone, with no arguments.
    /// </summary>
    protected virtual void FlightToHomeDone(User user, Flight flight)
    {
      OnFlightToHomeDone.SafeInvoke(user, flight);
      OnPlanetUnitsCountChanged.SafeInvoke();
    }

    /// <summary>
    /// The user is forwarded, and the unit-count signal follows the bunker event.
    /// </summary>
    protected virtual void BunkerUpdated(User user)
    {
      OnBunkerUpdated.SafeInvoke(user);
      OnPlanetUnitsCountChanged.SafeInvoke();
    }

    protected virtual void TwcRepairWorkshopReviveStarted(User user, UnitRepair unitRepair)
    {
      OnTwcRepairWorkshopReviveStarted.SafeInvoke(unitRepair);
    }

    /// <summary>
    /// The user is kept in the completion event, and then the unit-count signal is raised; starts
    /// and applied revives do not raise it.
    /// </summary>
    protected virtual void TwcRepairWorkshopReviveCompleted(User user, UnitRepair unitRepair)
    {
      TWCRepairWorkshopReviveCompleted.SafeInvoke(user, unitRepair);
      OnPlanetUnitsCountChanged.SafeInvoke();
    }

    protected virtual void TwcRepairWorkshopReviveApplied(User user, IList<UnitRepair> unitRepairs)
    {
      OnTwcRepairWorkshopReviveApplied.SafeInvoke(unitRepairs);
    }

    /// <summary>
    /// Overridable hook that only UnitProductionApplied calls; the direct invocations elsewhere
    /// bypass it.
    /// </summary>
    protected virtual void PlanetUnitsCountChanged()
    {
      OnPlanetUnitsCountChanged.SafeInvoke();
    }
  }
}
