// Stand-in for the game's servers: builds the shared User of an account as the client builds its
// own (GameClientController.ApplyGameState), with server-side parts: a galaxy holding the user's
// planet, the shared quest system, a tutorial system that only keeps its state, radar ranges from
// the world, and timelines that complete when their time has come (before each command).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using SA.Shared.Client;
using SA.Shared.Client.Context;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace StandInServer
{
    public static class ServerUser
    {
        [ModuleInitializer]
        internal static void Register()
        {
            Account.UserFactory = Create;
        }

        private static User Create(Account account, World world)
        {
            var info = account.Info;
            var galaxy = new UserGalaxy();
            galaxy.AddPlanet(account.Planet.ToPlanetDynamicInfo(), false);
            var quests = new SharedClientQuestSystem();
            var tutorial = new ServerTutorialSystem(info.TutorialModule);
            var context = new ServerLogicContext(world);
            var processor = new ServerTimelinesProcessor();
            var timelines = new TimelinesModule(info.SystemModule, new TimelineController<UserTimelineId>(processor), new ClientTimelineEntryPool());

            var user = new User(account.Id, info, galaxy, quests, tutorial, new CorporationData(), context, timelines);
            user.UserLoadComplete();
            context.Init(null);
            user.RecalculatePower();
            user.Quests.Initialize(user, new List<UserQuestInfo>(), new List<CompletedQuest>());
            user.TutorialSystem.Initialize(user);
            account.Advance = processor.CompleteDue;
            processor.Completed += account.OnTimelineCompleted;
            return user;
        }
    }

    /// <summary>
    /// The logic context of a server-side user: radar ranges from the world, missions and the
    /// shared base warnings (which nobody on the server listens to).
    /// </summary>
    public sealed class ServerLogicContext : BaseLogicContext
    {
        public ServerLogicContext(World world)
        {
            MissionHandler = new ServerMissionHandler(world);
            UserWarnings = new BaseUserWarnings();
            SystemWarnings = new BaseSystemWarnings();
            LocalMapWarnings = new BaseLocalMapWarnings();
            GlobalMapWarnings = new BaseGlobalMapWarnings();
            ShopWarnings = new BaseShopWarnings();
            BuffWarnings = new BaseBuffWarnings();
            IncomingFlightsWarnings = new BaseAttackWarnings();
            var corporationWarnings = new BaseCorporationWarnings();
            CorporationWarnings = corporationWarnings;
            CorporationWarningRaiser = corporationWarnings;
            var corporationManagement = new BaseCorporationManagementWarnings();
            CorporationManagementWarnings = corporationManagement;
            CorporationManagementWarningRaiser = corporationManagement;
            var stateEvents = new BaseUserStateChangeEvents();
            UserStateChangeEvents = stateEvents;
            UserStateChangeEventRaiser = stateEvents;

            var radar = new ClientRadarRangeProvider();
            radar.SetRadarInfo(new RadarInfo
            {
                RangeByLevel = world.Data.RadarRangeByLevel.OrderBy(pair => pair.Key).Select(pair => new IntKvp(pair.Key, pair.Value)).ToArray()
            });
            RadarRangeProvider = radar;
        }
    }

    /// <summary>
    /// The tutorial on the server only keeps the state that the client's commands change.
    /// </summary>
    public sealed class ServerTutorialSystem : TutorialSystem
    {
        public ServerTutorialSystem(UserTutorialModuleInfo info) : base(info)
        {
        }

        public override void NextStep()
        {
        }

        public override void SetSequence(TutorialSequence tutorialSequence, TutorialBookmark bookmark)
        {
            CurrentSequence = tutorialSequence;
            TutorialBookmark = bookmark;
        }
    }

    /// <summary>
    /// Timelines of one user: each completes (its callback runs) once its stop time has passed.
    /// </summary>
    public sealed class ServerTimelinesProcessor : ITimelinesProcessor<UserTimelineId>
    {
        private readonly Dictionary<UserTimelineId, Timeline<UserTimelineId>> _timelines = new Dictionary<UserTimelineId, Timeline<UserTimelineId>>();

        public VoidResult AddTimelineProcess(Timeline<UserTimelineId> timeline)
        {
            if (_timelines.ContainsKey(timeline.Id))
                return VoidResult.CreateFailed(ErrorCode.None, "Timeline " + timeline.Id + " runs already");
            _timelines[timeline.Id] = timeline;
            return VoidResult.CreateSuccess();
        }

        public void RemoveTimelineProcess(UserTimelineId timelineId)
        {
            _timelines.Remove(timelineId);
        }

        public VoidResult UpdateTimelineProcess(Timeline<UserTimelineId> timeline)
        {
            if (!_timelines.ContainsKey(timeline.Id))
                return VoidResult.CreateFailed(ErrorCode.None, "No timeline " + timeline.Id);
            _timelines[timeline.Id] = timeline;
            return VoidResult.CreateSuccess();
        }

        /// <summary>
        /// The id of each timeline that has run out, after its callback.
        /// </summary>
        public event Action<int> Completed;

        /// <summary>
        /// Runs the callbacks of the timelines whose time has come, earliest first.
        /// </summary>
        public void CompleteDue()
        {
            var now = SA.Common.SharedProviders.SharedTime.Instance.Now;
            foreach (var timeline in _timelines.Values.Where(t => t.StopTime <= now).OrderBy(t => t.StopTime).ToList())
            {
                _timelines.Remove(timeline.Id);
                timeline.Callback?.Invoke();
                Completed?.Invoke(timeline.Id.TimelineId);
            }
        }
    }
}
