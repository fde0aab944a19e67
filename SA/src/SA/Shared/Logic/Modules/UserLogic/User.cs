/*
 * Holds one player's live game state and builds it from a stored UserInfo. The constructor copies
 * scalar fields and creates each feature module in turn, passing this user to most of them, and
 * then runs Update so the home planet catches up on elapsed time. ToInfo reverses the load: it
 * fills the same nested info sections and asks each module to write its own part. Login and
 * connect calls move the login timestamps and can shift the home planet's defeat timestamp. The
 * Power methods keep one clamped total, mirror it onto the home galaxy planet and raise change
 * events through the logic context. A static saver and a static fleet-movement logger are shared
 * by all users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Utilities;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Corporations;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Planets;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.ResourcesLogic;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.VisualEvents;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Statistics.Events;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using MissionType = SA.Shared.Logic.Statistics.Events.PdEnums.MissionType;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Modules.UserLogic.Bookmarks;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public class User : IPowerOwner, IMessengerContact, IPowerProvider
    {
        /// <summary>
        /// This is shared by every User and set once through InitSaver. While it is null,
        /// MarkChanged only updates the timestamp and queues no save.
        /// </summary>
        private static IUserSaver _saver;

	    /// <summary>
	    /// This is copied from the stored info and written back unchanged by ToInfo. PreviousRealm
	    /// reads its last entry.
	    /// </summary>
	    private string[] _realmHistory;
        
        /// <summary>
        /// Order matters here. Context must be assigned before Name and AvatarUrl, because their
        /// setters call Context.UserWarnings. Buffs must exist before Bonuses is built from it.
        /// Planets and LastTimingsUpdate must be set before the closing Update call.
        /// </summary>
        public User(int id,
            UserInfo info,
            IGalaxy galaxy,
            QuestSystem questSystem,
            TutorialSystem tutorialSystem,
            CorporationData corporationData,
            ILogicContext context,
            TimelinesModule timelinesModule
        )
        {           
            _realmHistory = info.SystemModule.RealmHistory;
            Id = id;
            Context = context;
            Galaxy = galaxy;
            Name = info.GameStatsModule.Name;
            Admin = info.GameStatsModule.Admin;
            Rights = (UserRights)info.GameStatsModule.Rights;
            CustomNameEntered = info.GameStatsModule.CustomNameEntered;
            IsMerged = info.SystemModule.IsMerged;
            LoginCount = info.SystemModule.LoginCount;
	        PayCount = info.SystemModule.PayCount;
	        UserReportId = info.SystemModule.UserReportId;
	        FirstLoginTime = info.SystemModule.FirstLoginTime;
			// Sets both login timestamps from storage. LastActionTime then starts at the stored
			// login time until OnConnect replaces it.
			SetLoginTime(info.SystemModule.PreviousLoginTime, info.SystemModule.LoginTime);
			LoginTime = info.SystemModule.LoginTime;
	        LastActionTime = LoginTime;
	        InstallationData = info.SystemModule.InstallationData;
	        AvatarUrl = info.SystemModule.AvatarUrl;

            // ---------------------
            // MODULE STATS
            // ---------------------
            WinsCount = info.StatsModule.WinsCount;
            DefeatsCount = info.StatsModule.DefeatsCount;
	        Donated = info.StatsModule.Donated;
	        CheatUsed = info.StatsModule.UsedCheat;

            RateGraphicsRewardReceived = info.StatsModule.RateGraphicsRewardReceived;
            RateGameplayRewardReceived = info.StatsModule.RateGameplayRewardReceived;

	        MergeBreakingNewsSeen = info.StatsModule.MergeBreakingNewsSeen;
	        MergeNewsSeen = info.StatsModule.MergeNewsSeen;
            FaceBookGroupVisited = info.StatsModule.FaceBookGroupVisited;
            
            SumPlayedTime = info.StatsModule.SumPlayedTime;
            ExpectedLoyalty = info.StatsModule.ExpectedLoyalty;
                                
			// No change handler is attached yet, so this load does not write to the galaxy planet.
			LastAggressiveActionTime = info.StatsModule.LastAggressiveActionTime;
            // The handler is attached only when UserLoadComplete fires. From then on, each change
            // to LastAggressiveActionTime is copied to the home GalaxyPlanet, if the galaxy holds
            // that entity as a planet.
            UserLoadCompleteEvent += () =>
            {
                _lastAggressiveActionTimeChanged = value =>
                {
                    var entity = Galaxy?.GetEntity(Planets.Planet.Id);
                    var planet = entity as GalaxyPlanet;
                    if (planet != null) 
                        planet.LastAggressiveActionTime = value;
                };
            };

            // ---------------------
            // MODULE TUTORIAL
            // --------------------- 
            PassedTutorial = info.TutorialModule.PassedTutorial;

            // MODULE TIMELINES
	        timelinesModule.Init(this);
            Timelines = timelinesModule;
            
            // ---------------------
            // MODULE BUFFS
            // ---------------------
            Buffs = new BuffsModule(this, info);
            Bonuses = new BonusesModule(Buffs);
            
            // WARP MODULE
            Warp = new WarpModule(this, info, FleetMovementLogger); 

            // MODULE CORPORATION
            Corporations = new CorporationModule(this, info, corporationData);


            // Users planet module
            Planets = new PlanetsModule(this, info);
            
            // ---------------------
            // MODULE RESEARCH
            // ---------------------
            Technologies = new TechnologiesModule(this, info);
            // This second setup step runs right after construction with the same info.
            Technologies.PrepareSlots(this, info);

            // ---------------------
            // MODULE FLIGHTS
            // ---------------------
            Flights = new FlightsModule(this, info);
            // Restores the stored flights into the module that was just created.
            Flights.LoadFlights(info.FlightsModule);

            // ---------------------
            // MODULE ITEMS
            // ---------------------
            Inventory = new InventoryModule(this, info);

            // ---------------------
            // MODULE VISUAL_EVENTS
            // ---------------------
            VisualEvents = new VisualEventsModule(this, info);

            // ---------------------
            // MODULE RESOURCES
            // ---------------------
            PremiumModule = new PremiumModule(info.PremiumModule);

            // ---------------------
            // MODULE EVENT_PROCESSOR
            // ---------------------
            CorporationEventProcessor = new CorporationEventProcessor(this);

            // ---------------------
            // MODULE MESSENGER
            // ---------------------
            ContactId = info.MessengerModule.ContactId;

            // MISSION COUNTERS
            _missionCounters = new Dictionary<MissionType, uint>();
            // Stored keys are raw numbers and are cast to MissionType here. SetStatsModuleInfo
            // casts them back to byte. If the stored counters are null, the dictionary stays
            // empty.
            if (info.StatsModule.MissionCounters != null)
            {
                foreach (var pair in info.StatsModule.MissionCounters)
                {
                    _missionCounters[(MissionType) pair.Key] = pair.Value;
                }
            }

            LastTimingsUpdate = info.SystemModule.LastTimingsUpdate;

            // ---------------------
            // Quests
            // ---------------------
            Quests = questSystem;
            
            // ---------------------
            // Tutorial
            // ---------------------
            TutorialSystem = tutorialSystem;

            // ---------------------
            // Promos
            // ---------------------
            PromoModule = new PromoModule(this, info);

            // A missing PushSettings entry becomes a default instance, so later code never sees
            // null here.
            PushSettings = info.SystemModule.PushSettings ?? new PushSettings();
            FleetPresets = new FleetPresetsModule(info.SystemModule.FleetPresets);

            // ---------------------
            // Bookmarks
            // ---------------------
            Bookmarks = new BookmarksModule(this, info);

            // Advances the home planet by the time since the stored LastTimingsUpdate. For
            // example, a stored value of 10:00 and a current time of 10:05 updates the planet by
            // five minutes.
            Update();
        }
        #region public static
        
        public static void InitSaver(IUserSaver saver)
        {
            _saver = saver;
        }
        #endregion

        #region ISC other systems

        public DateTime LastSaveDateTime { get; set; }

        public DateTime LastChangeDateTime { get; set; }

        public Action<IList<Guid>> OnNpcRemoved { get; set; }

        public Action<IList<NpcInfo>> OnNpcDestroyed { get; set; }
        
        public Action<List<NpcInfo>> OnNpcAdded { get; set; }

        public Action<IList<PlanetInfoDynamic>> OnPlanetDestroyed { get; set; }
        #endregion

        /// <summary>
        /// Returns false when the home planet has no radar building. The home planet itself is
        /// expected to exist.
        /// </summary>
        public bool IsInRadarRange(PlanetId location)
        {
            return Planets.Planet.RadarBuilding != null &&
                   Planets.Planet.RadarBuilding.IsInRange(location);
        }



        #region Login/Connect
        /// <summary>
        /// Update runs first, so the planet catches up using the old timing. Next, the old
        /// LoginTime becomes PreviousLoginTime and the count goes up. OnConnect then reads those
        /// new values when it adjusts the defeat time.
        /// </summary>
        public void OnLogin()
        {
            var curTime = SharedTime.Instance.Now;
            Update();
            ++LoginCount;
            SetLoginTime(LoginTime, curTime);
            OnConnect(curTime);
        }

        public void OnConnect()
        {
            OnConnect(SharedTime.Instance.Now);
        }

        /// <summary>
        /// Records the action time and then checks whether the home planet's defeat timestamp needs
        /// adjusting, since that check reads LastActionTime.
        /// </summary>
        private void OnConnect(DateTime lastActionTime)
        {
            LastActionTime = lastActionTime;
            ModifyPlanetDefeatTime();
        }

        /// <summary>
        /// Moves the defeat timestamp forward by the minimum duration in one case only. The defeat
        /// must have happened after the previous login, and the current action must fall in the
        /// last minimum-length window before defeat time plus the maximum duration. Example with a
        /// maximum of 10 s and a minimum of 3 s: a defeat at T and an action at T+8 lie in the
        /// window (T+7, T+10), so the timestamp becomes T+3.
        /// </summary>
        private void ModifyPlanetDefeatTime()
        {
            if (Planets.Planet == null)
            {
                return;
            }
            var planet = Galaxy.GetEntity(Planets.Planet.Id) as GalaxyPlanet;
            if (planet == null)
            {
                return;
            }
            DateTime lastDefTime = planet.LastDefeatTimeStamp;
            TimeSpan loss = TimeSpan.FromSeconds(GameParameters.GameParams.Instance.PlanetFxDestroyedMaximumS);
            TimeSpan skipError = TimeSpan.FromSeconds(GameParameters.GameParams.Instance.PlanetFxDestroyedMinimumS);

            // A default timestamp means the planet has no recorded defeat. A zero login count
            // means there is no earlier login to compare against.
            if (lastDefTime == default(DateTime) || LoginCount == 0)
            {
                return;
            }
            DateTime lastDestroyedAnimationEndTime = lastDefTime + loss;

            bool isNeedToModifyDefeatTime =
                PreviousLoginTime < lastDefTime &&
                LastActionTime > lastDefTime &&
                LastActionTime < lastDestroyedAnimationEndTime &&
                LastActionTime > (lastDestroyedAnimationEndTime - skipError);

            if (isNeedToModifyDefeatTime)
            {
                planet.LastDefeatTimeStamp = planet.LastDefeatTimeStamp + skipError;
            }
        }

        /// <summary>
        /// Records the change time and queues this user's Id with the shared saver.
        /// </summary>
        public void MarkChanged()
        {
            LastChangeDateTime = SharedTime.Instance.Now;
            if (_saver != null)
                _saver.RegisterSave(Id);
        }


        public void MarkSaved()
        {
            LastSaveDateTime = SharedTime.Instance.Now;
        }


        /// <summary>
        /// Only the bunker's own FixState result is checked here. A save is queued only when the
        /// bunker reports that it changed something.
        /// </summary>
        public void FixState()
        {
            bool needToChange = false;

            if (Planets.Planet != null)
            {
                if (Planets.Planet.BunkerBuilding != null && Planets.Planet.BunkerBuilding.FixState())
                    needToChange = true;
            }

            if (needToChange)
                MarkChanged();
        }


        public event Action UserLoadCompleteEvent;
        public event Action MessengerInitEvent;

        #endregion


        #region Fields

        /// <summary>
        /// Callers lock on the user instance itself.
        /// </summary>
        public object SyncRoot => this;

        public int Id { get; private set; }
        public long ContactId { get; set; }

	    private string _name;

        /// <summary>
        /// This static event is shared across all users, so each handler receives the user along
        /// with the new name.
        /// </summary>
        protected static event Action<User, string> NameChangedEvent;

        /// <summary>
        /// Each assignment raises the name event and a warning notification, even when the value is
        /// unchanged. SetName filters that case before it reaches here.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NameChangedEvent.SafeInvoke(this, value);
                Context.UserWarnings.OnUserNameChanged(_name);
            }
        }

	    private string _avatarUrl;
		public string AvatarUrl
		{
			get { return _avatarUrl; }
			set
		    {
		        _avatarUrl = value;
                Context.UserWarnings.OnUserAvatarChanged(_avatarUrl);
		    }
		}

        public bool Admin { get; set; }

	    public UserRights Rights { get; set; }
        public bool CustomNameEntered { get; set; }
        public bool PassedTutorial { get; set; }
        public DateTime LastTimingsUpdate { get; set; }

        public int LoginCount { get; set; }
	    public int PayCount { get; set; }
	    public Guid UserReportId { get; set; }
		public DateTime FirstLoginTime { get; set; }
		public DateTime LoginTime { get; private set; }
	    public DateTime LastActionTime { get; set; }

	    private DateTime _lastLoginTime;
	    public DateTime PreviousLoginTime
        {
            get
            {
                // Falls back to LoginTime while no previous login has been recorded.
                return _lastLoginTime == default(DateTime) ? LoginTime : _lastLoginTime;
            }
            private set
            {
                _lastLoginTime = value;
            }
        }

        public InstallationData InstallationData { get; set; }
        
        /// <summary>
        /// Reports 0 when the user has no home planet.
        /// </summary>
        public int Level => Planets.Planet?.MccLevel ?? 0;


        #region Agressor

        private DateTime _lastAggressiveActionTime;
        
        private Action<DateTime> _lastAggressiveActionTimeChanged;

        public DateTime LastAggressiveActionTime
        {
            get
            {
                return _lastAggressiveActionTime;
            }
            set
            {
                _lastAggressiveActionTime = value;
                // Until UserLoadComplete has run, no handler is attached and the value stays
                // local.
                _lastAggressiveActionTimeChanged.SafeInvoke(value);
            }
        }

        public bool IsAggressor => GalaxyPlanet.IsAggressor(LastAggressiveActionTime);
        
        #endregion

        #endregion
	    
        #region Stats
        public int WinsCount { get; set; }
        public int DefeatsCount { get; set; }
        public bool Donated { get; set; }
        /// <summary>
        /// This returns the live dictionary, so changes made by callers are saved by ToInfo.
        /// </summary>
        public Dictionary<MissionType, uint> MissionCounters => _missionCounters;
        public ILogicContext Context { get; private set; }
        public IGalaxy Galaxy { get; private set; }
        #endregion

        #region Quests
        /// <summary>
        /// Returns null when the quest system is not of the requested type.
        /// </summary>
        public TQuest GetQuests<TQuest>() where TQuest : QuestSystem { return Quests as TQuest; }
        #endregion

        #region Tutorial
        public TTutorial GetTutorial<TTutorial>() where TTutorial : TutorialSystem { return TutorialSystem as TTutorial; }
        #endregion

        #region Fleet movement logging
        public static IFleetMovementLogger FleetMovementLogger
        {
            get { return _fleetMovementLogger; }
            set { _fleetMovementLogger = value; }
        }

        /// <summary>
        /// Starts as a no-op logger instance, so modules never receive null unless a caller assigns
        /// it.
        /// </summary>
        private static IFleetMovementLogger _fleetMovementLogger = EmptyFleetMovementLogger.Instance;
        #endregion

        #region Statistics

        public int ExpectedLoyalty { get; set; }
        public TimeSpan SumPlayedTime { get; set; }

        private readonly Dictionary<MissionType, uint> _missionCounters;
        #endregion

        #region Quest

        public QuestSystem Quests { get; private set; }

        #endregion

        #region Tutorial

        public TutorialSystem TutorialSystem { get; set; }
        #endregion

        #region Bonuses

        public BonusesModule Bonuses { get; private set; }

        public TechnologiesModule Technologies { get; private set; }

        public BuffsModule Buffs { get; private set; }

        public WarpModule Warp { get; private set; }
        #endregion

        #region Timelines

        public TimelinesModule Timelines { get; private set; }

        #endregion

        #region Connections to other systems

        public CorporationModule Corporations { get; private set; }

        #endregion

        #region Planets

        public PlanetsModule Planets { get; private set; }

        public PlanetId HomePlanetId
        {
            get
            {
                if (Planets != null && Planets.Planet != null)
                {
                    return Planets.Planet.Id;
                }

                // Returns the default id when there is no planet module or no home planet.
                return default(PlanetId);
            }
        }

        #endregion

        #region Flights

        public FlightsModule Flights { get; private set; }

        #endregion

        #region VisualEvents

        public VisualEventsModule VisualEvents { get; private set; }

        #endregion

        #region Inventory

        public InventoryModule Inventory { get; private set; }

        #endregion

        #region Premium
        
        public PremiumModule PremiumModule { get; private set; }

        #endregion

        #region Promo
        public PromoModule PromoModule { get; private set; }
        
        #endregion

        #region CorporationEventProcessor

        public CorporationEventProcessor CorporationEventProcessor { get; private set; }

        #endregion

        #region Cheats
        public bool CheatUsed { get; set; }
        #endregion

        #region Push

        public PushSettings PushSettings { get; set; }

        #endregion

        public FleetPresetsModule FleetPresets { get; set; }

        #region Serializing & Desiarializing

        /// <summary>
        /// Each nested initializer without new sets properties on the section objects that UserInfo
        /// already holds, rather than replacing them. Stats are filled afterward, and then each
        /// module writes its own section into the same result.
        /// </summary>
        public UserInfo ToInfo()
        {
            var res = new UserInfo
            {
                GameStatsModule =
                {
                    Name = Name,
		            CustomNameEntered = CustomNameEntered,
		            Admin = Admin,
		            Rights = Convert.ToInt32(Rights),
                },

                TutorialModule =
                {
                    PassedTutorial = PassedTutorial,
                    CompletedTutorialSequences = TutorialSystem.CompletedSequenceIDs.CreateListFrom(),
                    ReadyToLaunchTutorialSequences = TutorialSystem.ReadyToLaunchSequenceIDs.CreateListFrom(),
		            TutorialBookmark = TutorialSystem.TutorialBookmark != null ? TutorialSystem.TutorialBookmark.ToInfo() : null
                },

                SystemModule =
                {
                    IsMerged = IsMerged,
                    RealmHistory = _realmHistory,
                    LastTimingsUpdate = LastTimingsUpdate,
			        FirstLoginTime = FirstLoginTime,
			        LoginCount = LoginCount,
			        PreviousLoginTime = PreviousLoginTime,
		            PayCount = PayCount,
			        LoginTime = LoginTime,
	                InstallationData = InstallationData,
		            UserReportId = UserReportId,
                    AvatarUrl = AvatarUrl,
                    PushSettings = PushSettings,
		            FleetPresets = FleetPresets.ToInfo(),
                },

                MessengerModule =
                {
                    ContactId = ContactId
                }
            };

            SetStatsModuleInfo(res.StatsModule);
	        Inventory.ToInfo(res);
            Technologies.ToInfo(res);
			Buffs.ToInfo(res);
			Warp.ToInfo(res);
			Timelines.ToInfo(res);
			Planets.ToInfo(res);
            Flights.ToInfo(res);
            Corporations.ToInfo(res);
            VisualEvents.ToInfo(res);
            PromoModule.ToInfo(res);
            Bookmarks.ToInfo(res);
	        PremiumModule.ToInfo(res);
            
            return res;
        }

        /// <summary>
        /// Mission keys are written as bytes, which mirrors the cast used in the constructor.
        /// </summary>
        public void SetStatsModuleInfo(UserStatsModuleInfo statsModuleInfo)
        {
            statsModuleInfo.DefeatsCount = DefeatsCount;
            statsModuleInfo.WinsCount = WinsCount;
            if (MissionCounters != null)
            {
                statsModuleInfo.MissionCounters = new Dictionary<byte, uint>();
                foreach (var pair in MissionCounters)
                {
                    statsModuleInfo.MissionCounters[(byte) pair.Key] = pair.Value;
                }
            }
            statsModuleInfo.Donated = Donated;
            statsModuleInfo.UsedCheat = CheatUsed;
            statsModuleInfo.RateGraphicsRewardReceived = RateGraphicsRewardReceived;
            statsModuleInfo.RateGameplayRewardReceived = RateGameplayRewardReceived;
            statsModuleInfo.LastAggressiveActionTime = LastAggressiveActionTime;
            statsModuleInfo.MergeBreakingNewsSeen = MergeBreakingNewsSeen;
            statsModuleInfo.MergeNewsSeen = MergeNewsSeen;
            statsModuleInfo.FaceBookGroupVisited = FaceBookGroupVisited;
            statsModuleInfo.SumPlayedTime = SumPlayedTime;
	        statsModuleInfo.ExpectedLoyalty = ExpectedLoyalty;
        }

		public void SetLoginTime(DateTime previousLoginTime, DateTime loginTime)
        {
           PreviousLoginTime = previousLoginTime;
            LoginTime = loginTime;
        }

		#endregion

		#region Resources

		/// <summary>
		/// Checks that the planet exists and holds the full cost before removing anything, so a
		/// failure leaves the resources untouched. It returns None on success.
		/// </summary>
		public ErrorCode SpendResources(UserPlanet planet, Resources cost, RemoveResourcesReason reason)
		{
			if (planet == null)
				return ErrorCode.Galaxy_PlanetNull;

			if (!planet.Has(cost))
				return ErrorCode.Resources_NotEnough;

			planet.RemoveResources(cost, reason);
			return ErrorCode.None;
		}
		#endregion

        #region Update

        /// <summary>
        /// LastTimingsUpdate moves forward even when there is no home planet, so that time is never
        /// replayed later.
        /// </summary>
        public void Update()
        {
            var now = SharedTime.Instance.Now;
            var deltaTime = now - LastTimingsUpdate;
            LastTimingsUpdate = now;

            if (Planets.Planet != null)
                Planets.Planet.Update(deltaTime);
            
        }
        #endregion

		#region Utility


	    /// <summary>
	    /// Ignores empty names and unchanged names. The custom flag can only set CustomNameEntered
	    /// to true and never clears it. The new name is also copied onto the home galaxy planet.
	    /// </summary>
	    public void SetName(string userName, bool custom = false)
	    {
		    if (string.IsNullOrEmpty(userName) || (Name == userName)) return;

		    Name = userName;

		    if (custom)
			    CustomNameEntered = true;

		    if (Planets.Planet != null)
		    {
			    var planet = Galaxy.GetEntity(Planets.Planet.Id) as GalaxyPlanet;
			    if (planet != null)
				    planet.UserName = Name;
		    }
	    }



	    /// <summary>
	    /// Enumeration is lazy. It yields the home fleet and the bunker fleet, then the fleet of
	    /// each FleetFlight, and skips other flight types. Both the home planet and its bunker must
	    /// exist when enumeration starts.
	    /// </summary>
	    public IEnumerable<Fleet> AllFleets()
	    {
            yield return Planets.Planet.Fleet;
            yield return Planets.Planet.BunkerBuilding.Fleet;

            if (Flights.Flights == null)
                yield break;

            foreach(var flight in Flights.Flights)
            if (flight is FleetFlight)
            {
                yield return ((FleetFlight) flight).Fleet;
            }
        }

        #endregion



        #region Unsubscribe

        /// <summary>
        /// Each module is null-checked, so this can run on a partly built user.
        /// </summary>
        public void Unsubscribe()
        {
            if (Planets != null && Planets.Planet != null)
                Planets.Planet.Unsubscribe();
            if (VisualEvents != null)
                VisualEvents.Unsubscribe();
            if (Buffs != null)
                Buffs.Unsubscribe();
            if (Technologies != null)
                foreach (var research in Technologies.Researches)
                {
                    research.Unsubscribe();
                }

            if (Timelines != null)
                Timelines.Unsubscribe();
        }

        #endregion

        #region Power

        public long Power
        {
            get { return _power; }
            private set { _power = value; }
        }
        private long _power;

        /// <summary>
        /// Keeps running power totals for each unit category. ChangeFleetPower adds to it and
        /// FlushFleetPower empties it.
        /// </summary>
        private readonly FleetPower _fleetPower = new FleetPower();
        public long CombatShipUnitsPower { get { return _fleetPower.GetPowerOfType(GameParameters.UnitParams.CategoryType.Combat); } }
        public long CivilShipUnitsPower { get { return _fleetPower.GetPowerOfType(GameParameters.UnitParams.CategoryType.Civil); } }
        public long DefenseUnitsPower { get { return _fleetPower.GetPowerOfType(GameParameters.UnitParams.CategoryType.Defense); } }
        public long FleetPower { get { return _fleetPower.GetFleetPower(); } }
        public long AllUnitsPower { get { return _fleetPower.GetAllPower(); } }
        public long BuildingPower { get; set; }
        public long TechPower { get; set; }
        /// <summary>
        /// Interlocked.Read makes the 64-bit read atomic. Writes go through the private setter
        /// without interlocking.
        /// </summary>
        public long GetPower() { return Interlocked.Read(ref _power); }


        /// <summary>
        /// Converts the resources to power, adds it to the total, and adds the truncated delta to
        /// TechPower as well.
        /// </summary>
        public void OnTechPowerIncrease(Resources resources)
        {
            float powerIncrease = PowerHelper.TechResourcesToPower(resources);
            
            long powerDelta = ChangePower(powerIncrease);
            TechPower += powerDelta;
        }

        public void OnBuildingPowerIncrease(Resources resources)
        {
            float powerIncrease = PowerHelper.BuildingResourcesToPower(resources);
            
            long powerDelta = ChangePower(powerIncrease);
            BuildingPower += powerDelta;
        }

        public void OnPowerIncrease(Resources resources)
        {
            float powerIncrease = PowerHelper.ResourcesToPower(resources);
            ChangePower(powerIncrease);
        }

        public void OnPowerDecrease(Resources resources)
        {
            float powerLoss = -PowerHelper.ResourcesToPower(resources);
            ChangePower(powerLoss);
        }

        /// <summary>
        /// The fleet power is first converted to a score. The category total then receives the
        /// truncated score.
        /// </summary>
        public void ChangeFleetPower(GameParameters.UnitParams.CategoryType type, long fleetPower)
        {
            long score = ChangePower(PowerHelper.FleetPowerToScore(fleetPower));
            _fleetPower.AddToPowerOfType(type, score);
        }

        public void FlushFleetPower()
        {
            _fleetPower.Clear();
        }

        /// <summary>
        /// Truncates the delta toward zero and clamps the total at 0, but returns the truncated
        /// delta rather than the amount actually applied. Example: with Power 5 and a delta of
        /// -7.9, the cast gives -7, Power becomes max(0, -2) = 0, and -7 is returned. The new total
        /// is copied to the home galaxy planet only if that planet belongs to this user.
        /// </summary>
        private long ChangePower(double deltaPower)
        {
            Power =  Math.Max(0L, Power + (long)deltaPower);

            var planet = Galaxy.GetEntity(HomePlanetId) as GalaxyPlanet;
            if (planet != null && planet.UserId == Id)
            {
                planet.UserPower = Power;
            }

            return (long) deltaPower;
        }

        /// <summary>
        /// Rebuilds Power from scratch. Unit power is added directly, then every level up to the
        /// current one is summed for each building and technology. For example, a level-3 building
        /// adds the cost-based power of levels 1, 2 and 3. Change events compare the result against
        /// the power held before the rebuild.
        /// </summary>
        public void RecalculatePower()
        {
            long previousPower = Power;
            Power = 0;
            
            BuildingPower = 0;
            TechPower = 0;
            
            Power += AllUnitsPower;
            if (Planets.Planet != null && Planets.Planet.Buildings != null)
	            foreach (var building in Planets.Planet.Buildings.Values)
	            {
		            for (int level = 1; level <= building.Level; level++)
		            {
			            OnBuildingPowerIncrease(GameParameters.GameParams.Instance.GetBuilding(building.Id, level).Resources);
		            }
	            }
            foreach (var tech in Technologies.Technologies)
            {
                for (int level = 1; level <= tech.Level; level++)
                {
                    OnTechPowerIncrease(GameParameters.GameParams.Instance.GetTechnology(tech.Id, level).Resources);
                }
            }
            NotifyPowerChanged(previousPower);
        }

        /// <summary>
        /// Does nothing when the power is unchanged. Otherwise it sends a warning, then an income
        /// or loss event, then the signed delta. Example: going from 100 to 80 raises
        /// OnPowerLoss(Id, 80) and OnPowerDelta(Id, -20).
        /// </summary>
        public void NotifyPowerChanged(long previous)
        {
            if (Power == previous)
            {
                return;
            }

            Context.UserWarnings.OnPowerValueChanged(this, previous, _power);
            if (previous < _power)
            {
                Context.UserStateChangeEventRaiser.OnPowerIncome(Id, _power);
            }
            else
            {
                Context.UserStateChangeEventRaiser.OnPowerLoss(Id, _power);
            }
            Context.UserStateChangeEventRaiser.OnPowerDelta(Id, _power - previous);
        }

        
#endregion

        public void OnMessengerInit()
        {
            MessengerInitEvent.SafeInvoke();
        }



        /// <summary>
        /// Grants the reward only when the inventory has no first transit coupon or that coupon is
        /// inactive.
        /// </summary>
        public void OnFirstTransitCouponActivation()
        {
            if (Inventory.FirstTransitCoupon == null || !Inventory.FirstTransitCoupon.IsActive)
            {
                Context.UserRewarder.RewardFirstTransitCouponDone(this);
            }
        }

        /// <summary>
        /// Runs the handlers once and then clears them, so later calls do nothing. This is where
        /// the aggressive-action handler from the constructor gets attached.
        /// </summary>
        public void UserLoadComplete()
        {
            if(UserLoadCompleteEvent != null)
            {
                UserLoadCompleteEvent();
                UserLoadCompleteEvent = null;
            }
        }
		

        #region Bookmarks management

        public BookmarksModule Bookmarks { get; set; }

        #endregion

        #region Social info

        public DateTime LastCorporateLeagueImprove { get; set; }
        public DateTime LastLeagueImprove { get; set; }

        #endregion

        #region RGT whast
     
        
        public bool RateGraphicsRewardReceived { get; set; }

        public bool RateGameplayRewardReceived { get; set; }
        #endregion
        /// <summary>
        /// The realm history needs at least one entry, because Last throws on an empty array.
        /// </summary>
        public string PreviousRealm => _realmHistory.Last();

        public bool IsMerged { get; set; }
        
        public bool MergeBreakingNewsSeen { get; set; }
        public bool MergeNewsSeen { get; set; }

        public bool FaceBookGroupVisited { get; set; }
    }
}
