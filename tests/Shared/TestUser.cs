/*
 * Builds the game data and users the shared-logic tests run against. CreateParams sets the
 * client's JSON converter and assembles a GameParams of five three-level buildings, one
 * technology, two combat ships, five items and the coefficients the rules read. CreateUser builds
 * a User on a home planet from that data, wiring in TestLogicContext, TestTutorialSystem and a
 * timelines module backed by the test's TestTimelines. Commands the user runs register their
 * timelines there, and a test calls RunUntil to move SharedTime and fire the callbacks that are
 * due. Dispose puts the clock back, so the tests hold TestTimelines in a using.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.SharedProviders;
using SA.Common.SharedProviders;
using SA.Shared.Client;
using SA.Shared.Client.Context;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Storable.Quests;

namespace Tests.Shared
{
    /// <summary>
    /// The smallest game data the shared rules accept: a command centre, a lab, a shipyard, one
    /// technology and two combat ships; and a user on a home planet built as the client builds it.
    /// </summary>
    internal static class TestGame
    {
        /// <summary>
        /// Each new user's home planet starts with 10000 Metal, Polymer and AM.
        /// </summary>
        public static readonly Resources StartResources = new Resources { Metal = 10000, Polymer = 10000, AM = 10000 };

        /// <summary>
        /// Building costs grow with the square of the level (level 2: 400 Metal, 200 Polymer, 40
        /// AM) and their time with the level (30, 60, 90). Laser level L takes 40 × L, costs 200 ×
        /// L Metal and 100 × L Polymer, and needs Lab at level L.
        /// </summary>
        public static GameParams CreateParams()
        {
            // As the client's start scene does before any command can log its arguments.
            SharedJson.SetConverter(new ClientSharedJson());
            // The tests rely on these values: the level-1 Bunker holds 100 units, so hiding 101
            // fighters fails; the Twc holds 100 units in repair and has one common slot. The
            // boosts are boxed objects, so the literal suffixes (2, 100L, 0.0) fix the type each
            // boost is read back as. ResourceValues weigh Metal 1, Polymer 2 and AM 4, so a
            // fighter's 30 Metal is worth 7.5 AM.
            var gameParams = new GameParams
            {
                Buildings = new Dictionary<string, Dictionary<int, BuildingParams>>
                {
                    ["Mcc"] = Levels(level => Building("Mcc", level, BuildingParams.SpecializationType.MCC,
                        new Dictionary<BoostTypes, object> { [BoostTypes.FlightsLimit] = 2, [BoostTypes.Leadership] = 100L })),
                    ["Lab"] = Levels(level => Building("Lab", level, BuildingParams.SpecializationType.TechDeveloper,
                        new Dictionary<BoostTypes, object> { [BoostTypes.ScienceBoost] = 0.0 })),
                    ["Shipyard"] = Levels(level => Building("Shipyard", level, BuildingParams.SpecializationType.UnitManufacturer,
                        new Dictionary<BoostTypes, object> { [BoostTypes.ShipUnitProductionLimit] = 10L * level })),
                    ["Bunker"] = Levels(level => Building("Bunker", level, BuildingParams.SpecializationType.Bunker,
                        new Dictionary<BoostTypes, object> { [BoostTypes.Bank] = new Resources(), [BoostTypes.BunkerFleetCapacity] = 100 * level })),
                    ["Twc"] = Levels(level => Building("Twc", level, BuildingParams.SpecializationType.TWC,
                        new Dictionary<BoostTypes, object> { [BoostTypes.TwcRepairCapacity] = 100L, [BoostTypes.TwcSlotCount] = 1, [BoostTypes.TwcRepairSpeed] = 0.0 })),
                },
                Technologies = new Dictionary<string, Dictionary<int, TechnologyParams>>
                {
                    ["Laser"] = Levels(level => new TechnologyParams
                    {
                        Id = "Laser", Level = level, Time = 40 * level,
                        Resources = new Resources { Metal = 200 * level, Polymer = 100 * level },
                        Entities = new[] { new PrerequisitesParams.Entity { Id = "Lab", Level = level } },
                        Affected = new List<string>(),
                    }),
                },
                Units = new List<UnitParams>
                {
                    Ship("Fighter", hp: 100, damage: 10, metal: 30),
                    Ship("Cruiser", hp: 1000, damage: 200, metal: 300),
                },
                FirstPlanetStartBuildings = new Dictionary<string, int> { ["Mcc"] = 1, ["Lab"] = 1, ["Shipyard"] = 1, ["Bunker"] = 1, ["Twc"] = 1 },
                FirstPlanetStartUnits = new Dictionary<string, int>(),
                Items = new Dictionary<string, ItemParams>
                {
                    ["Metal_Pack"] = new ItemParams { Id = "Metal_Pack", Type = ItemParams.ItemType.Resource, Resources = new Resources { Metal = 500 }, Cost = 20, IsShopItem = true },
                    ["Speedup_Build_20s"] = new ItemParams { Id = "Speedup_Build_20s", Type = ItemParams.ItemType.TimeReduce, Quantity = 20, SpeedUpType = SpeedUpParams.Sufs.Buildings },
                    ["Speedup_Tech_20s"] = new ItemParams { Id = "Speedup_Tech_20s", Type = ItemParams.ItemType.TimeReduce, Quantity = 20, SpeedUpType = SpeedUpParams.Sufs.Tech },
                    ["Shield_Bought"] = new ItemParams { Id = "Shield_Bought", Type = ItemParams.ItemType.Buff, BuffType = BoostTypes.PlanetShield, BuffDuration = 3600, Cost = 30, IsShopItem = true },
                    ["Teleport"] = new ItemParams { Id = "Teleport", Type = ItemParams.ItemType.Teleport, Resources = new Resources() },
                },
                AggressorStatusCooldownM = 30,
                BuildingProcessesLimit = 1,
                ResearchProcessesLimit = 1,
                FleetProcessesLimit = 1,
                KHp = 20,
                FleetPowerFactor = 1,
                CivilK = 1,
                RefundUnitProduction = 0.5f,
                TWCDiscountCoef = 0.5,
                TWCTimeCoef = 1,
                TWCMoveCoef = 1,
                ResourceValues = new Dictionary<Resources.Type, float> { [Resources.Type.Metal] = 1, [Resources.Type.Polymer] = 2, [Resources.Type.AM] = 4 },
                EspPowerCoef = 2,
                EspLinearCoef = 10,
                BookmarkDefaultSlotCount = 1,
                BookmarkSlotCost = 10,
                FleetPresetSlotCost = 15,
                RateUsScreenReward = 50,
                SpeedUpParams = new SpeedUpParams { SpeedUpCoefK1 = 1, SpeedUpCoefK2 = 1 },
            };
            return gameParams;
        }

        /// <summary>Runs a command as the client's shared queue entry does: Validate, then Execute on success.</summary>
        public static VoidResult Run(this User user, ICommand cmd)
        {
            // A failed validation is returned as it is and Execute is not called, so a test can
            // read the validation's error code.
            var result = cmd.Validate(user);
            return result.Success ? cmd.Execute(user) : result;
        }

        /// <summary>
        /// Each call returns a new list holding one Fighter entry of the given count.
        /// </summary>
        public static List<UnitInfo> Fighters(int count) => new List<UnitInfo> { new UnitInfo { Id = "Fighter", Count = count } };

        private static Dictionary<int, T> Levels<T>(Func<int, T> create)
        {
            // Levels are 1, 2 and 3 only, keyed by level; there is no level 0 or 4.
            return Enumerable.Range(1, 3).ToDictionary(level => level, create);
        }

        private static BuildingParams Building(string id, int level, BuildingParams.SpecializationType specialization,
            Dictionary<BoostTypes, object> boosts = null)
        {
            // A building needs no other entity, and a null boosts argument becomes an empty
            // dictionary.
            return new BuildingParams
            {
                Id = id, Level = level, Time = 30 * level, PrefabName = id,
                Resources = new Resources { Metal = 100 * level * level, Polymer = 50 * level * level, AM = 10 * level * level },
                Entities = new PrerequisitesParams.Entity[0],
                Specialization = specialization,
                BuildingBoosts = boosts ?? new Dictionary<BoostTypes, object>(),
            };
        }

        private static UnitParams Ship(string id, long hp, long damage, int metal)
        {
            // Every ship has a single level, is a combat unit, needs a level-1 Shipyard and has no
            // rapid fires; only its hp, damage and Metal cost differ.
            return new UnitParams
            {
                Id = id, Level = 1, Time = 5, PrefabName = id,
                Resources = new Resources { Metal = metal },
                Entities = new[] { new PrerequisitesParams.Entity { Id = "Shipyard", Level = 1 } },
                Category = UnitParams.CategoryType.Combat,
                Units = 1, Hp = hp, Damage = damage, Capacity = 10, Speed = 10, Fuel = 1,
                RapidFires = new UnitParams.RapidFire[0],
            };
        }

        /// <summary>A saved user's info (saved) is loaded as it is; else a new user is made.</summary>
        public static User CreateUser(TestTimelines timelines, int id = 1, short x = 10, short y = 10, UserInfo saved = null)
        {
            // A saved info is used exactly as given; only a new info gets a name, realm history,
            // login time and a default home planet at (x, y) with StartResources.
            var info = saved ?? new UserInfo();
            if (saved == null)
            {
                info.GameStatsModule.Name = "Commander " + id;
                info.SystemModule.RealmHistory = new[] { "test" };
                info.SystemModule.LoginTime = SharedTime.Instance.Now;
                info.PlanetsModule.Planet = UserPlanet.CreateDefaultPlanetInfo(new PlanetId(x, y), StartResources);
            }

            // The galaxy holds the user's own planet, owned by the given id, at the same
            // coordinates as the home planet.
            var galaxy = new UserGalaxy();
            galaxy.AddPlanet(new GalaxyPlanet(new PlanetId(x, y)) { UserId = id }.ToPlanetDynamicInfo(), false);
            // Timeline processes the user starts pass through this controller to the test's
            // TestTimelines, which is where RunUntil finds them.
            var timelinesModule = new TimelinesModule(info.SystemModule, new TimelineController<UserTimelineId>(timelines), new ClientTimelineEntryPool());
            var context = new TestLogicContext();
            var user = new User(id, info, galaxy, new SharedClientQuestSystem(), new TestTutorialSystem(info.TutorialModule),
                new CorporationData(), context, timelinesModule);
            // The user is completed in this order: load completion, context init, power, then
            // quests and tutorial.
            user.UserLoadComplete();
            context.Init(null);
            user.RecalculatePower();
            // The quest system starts with no active or completed quests; tests add their own with
            // StartQuests.
            user.Quests.Initialize(user, new List<UserQuestInfo>(), new List<CompletedQuest>());
            user.TutorialSystem.Initialize(user);
            return user;
        }
    }

    /// <summary>
    /// Fills every slot of the logic context with a client or base implementation. The corporation,
    /// management and state-change warnings use one object for both the listener side and the
    /// raiser side, so what is raised reaches whoever subscribed to the same instance.
    /// </summary>
    internal sealed class TestLogicContext : BaseLogicContext
    {
        public TestLogicContext()
        {
            RadarRangeProvider = new ClientRadarRangeProvider();
            MissionHandler = new ClientMissionHandler();
            UserWarnings = new BaseUserWarnings();
            LocalMapWarnings = new BaseLocalMapWarnings();
            GlobalMapWarnings = new BaseGlobalMapWarnings();
            BuffWarnings = new BaseBuffWarnings();
            IncomingFlightsWarnings = new BaseAttackWarnings();
            SystemWarnings = new BaseSystemWarnings();
            ShopWarnings = new BaseShopWarnings();
            var corporationWarnings = new BaseCorporationWarnings();
            CorporationWarnings = corporationWarnings;
            CorporationWarningRaiser = corporationWarnings;
            var managementWarnings = new BaseCorporationManagementWarnings();
            CorporationManagementWarnings = managementWarnings;
            CorporationManagementWarningRaiser = managementWarnings;
            var stateEvents = new BaseUserStateChangeEvents();
            UserStateChangeEvents = stateEvents;
            UserStateChangeEventRaiser = stateEvents;
        }
    }

    /// <summary>
    /// NextStep and SetSequence do nothing, so the user logic can ask for tutorial steps without
    /// any sequence running.
    /// </summary>
    internal sealed class TestTutorialSystem : TutorialSystem
    {
        public TestTutorialSystem(UserTutorialModuleInfo info) : base(info)
        {
        }

        public override void NextStep()
        {
        }

        public override void SetSequence(TutorialSequence tutorialSequence, TutorialBookmark bookmark)
        {
        }
    }

    /// <summary>
    /// Holds a user's timelines; RunUntil moves the shared clock to a time and runs the callbacks
    /// of the timelines due by then, as the game's timeline processor does when their time comes.
    /// </summary>
    internal sealed class TestTimelines : ITimelinesProcessor<UserTimelineId>, IDisposable
    {
        /// <summary>
        /// Holds one timeline per id; adding or updating with an existing id replaces the earlier
        /// one.
        /// </summary>
        private readonly Dictionary<UserTimelineId, Timeline<UserTimelineId>> _timelines = new Dictionary<UserTimelineId, Timeline<UserTimelineId>>();

        /// <summary>
        /// A live view of the registered timelines; tests call Single() on it to get the one
        /// process a command started.
        /// </summary>
        public IEnumerable<Timeline<UserTimelineId>> Running => _timelines.Values;

        public VoidResult AddTimelineProcess(Timeline<UserTimelineId> timeline)
        {
            _timelines[timeline.Id] = timeline;
            return VoidResult.CreateSuccess();
        }

        public void RemoveTimelineProcess(UserTimelineId timelineId)
        {
            _timelines.Remove(timelineId);
        }

        public VoidResult UpdateTimelineProcess(Timeline<UserTimelineId> timeline)
        {
            _timelines[timeline.Id] = timeline;
            return VoidResult.CreateSuccess();
        }

        /// <summary>
        /// SetOffset(now, time) makes the shared clock read the given time. The due timelines are
        /// copied with ToList before any removal, because removing from the dictionary while
        /// enumerating it would throw. They fire in stop-time order, and each is removed before its
        /// callback runs, so a callback can register a follow-up under the same id. A timeline
        /// added by a callback is not in the copy and does not fire in the same call, even if it is
        /// already due.
        /// </summary>
        public void RunUntil(DateTime time)
        {
            var now = DateTime.UtcNow;
            SharedTime.Instance.SetOffset(now, time);
            foreach (var timeline in _timelines.Values.Where(t => t.StopTime <= time).OrderBy(t => t.StopTime).ToList())
            {
                _timelines.Remove(timeline.Id);
                timeline.Callback?.Invoke();
            }
        }

        /// <summary>
        /// An offset from now to now sets the shared clock back to real time for the next test.
        /// </summary>
        public void Dispose()
        {
            var now = DateTime.UtcNow;
            SharedTime.Instance.SetOffset(now, now);
        }
    }
}
