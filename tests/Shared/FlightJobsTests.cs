/*
 * Tests that drive flights through the shared game logic on a test clock. A send command creates
 * the flight, and TestTimelines.RunUntil moves time to its arrival. A report built in the test
 * (battle, espionage or mission-impossible) is then applied through ClientMissionReportHandler,
 * and further RunUntil calls play the rest of the flight. The helpers UserWithEnemy, Attack and
 * Fight are called in that order: the user needs its fighters and the enemy planet before Attack
 * sends them, and Fight needs the arrived flight to tie its report to. Tests that reach client
 * code set GameClient.Instance to an uninitialized controller and clear it in finally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Client.Base;
using SA.Common.SharedProviders;
using SA.Shared.Client;
using SA.Shared.Client.Context;
using SA.Shared.Client.NoticeSystem;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Battle;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.Statistics.Events;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Protocol;
using QUATELOR.Widgets.Tables;
using UI.NPopups;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// Flights from the start to their end: the flight reaches its target, the mission's report is
    /// applied by the shared report handler, and the flight comes home (or does not).
    /// </summary>
    [Collection("Shared logic")]
    public class FlightJobsTests
    {
        /// <summary>
        /// An INpcRemover whose two methods do nothing, handed to every ClientMissionReportHandler
        /// here so that applying a report has no NPC side effects; the target in these tests
        /// belongs to user 2.
        /// </summary>
        private sealed class NoNpcs : INpcRemover
        {
            public void RemoveNpcStation(PlanetId id) { }
            public void MarkNpcDestroyed(PlanetId id) { }
        }

        /// <summary>
        /// The one enemy planet all flights here fly at: UserWithEnemy registers it as user 2's,
        /// and Fight names it as the defender's planet.
        /// </summary>
        private static readonly PlanetId Target = new PlanetId(20, 10);

        /// <summary>
        /// Builds game params and a fresh user whose home planet holds the given number of
        /// fighters, and whose galaxy knows Target as an enemy planet. Callers must give at least
        /// as many fighters as they will send.
        /// </summary>
        private static User UserWithEnemy(TestTimelines timelines, int fighters)
        {
            TestGame.CreateParams();
            var user = TestGame.CreateUser(timelines);
            user.Planets.Planet.Fleet.AddUnits(TestGame.Fighters(fighters));
            ((UserGalaxy)user.Galaxy).AddPlanet(new GalaxyPlanet(Target) { UserId = 2, MccLevel = 1 }.ToPlanetDynamicInfo(), false);
            return user;
        }

        /// <summary>
        /// Sends the given number of fighters from the home planet to attack Target, then runs the
        /// clock to the flight's arrival. Single requires that the user has no other fleet flight
        /// at the time.
        /// </summary>
        private static FleetFlight Attack(User user, TestTimelines timelines, int fighters)
        {
            var attack = new SendFleetFlightCmd { Units = TestGame.Fighters(fighters), TargetPlanet = Target, Mission = FlightMissionType.Attack, Resources = new Resources(), TimeStart = SharedTime.Instance.Now };
            Assert.True(user.Run(attack).Success);
            var flight = user.Flights.FleetFlights.Single();
            // Runs only the outward leg: at TimeFlightEnded the flight is Performing, waiting at
            // the target until a report is applied.
            timelines.RunUntil(flight.TimeFlightEnded);
            Assert.Equal(FlightStatusType.Performing, flight.Status);
            return flight;
        }

        /// <summary>
        /// Fights a real battle between the flight's own fleet and a new defence of the given size
        /// at Target, both sides without technologies or entities. It then fills in the flight id
        /// and the two user ids that the report handler matches, with the defender marked as a
        /// player.
        /// </summary>
        private static BattleReport Fight(User user, FleetFlight flight, int defenders)
        {
            var defence = new Fleet(new BonusApplicator(null));
            defence.AddUnits(TestGame.Fighters(defenders));
            var report = new BattleCalculator().Battle(
                new Combatant(new List<TechnologyInfo>(), new List<EntityInfo>(), flight.Fleet, flight.HomePlanetId),
                new DefendingCombatant(new List<TechnologyInfo>(), new List<EntityInfo>(), defence, Target)).GetAsReport();
            // The flight id is what ties the report to this flight when the handler applies it.
            report.FlightId = flight.Id;
            report.Attacker.UserId = user.Id;
            report.Defender.UserId = 2;
            report.Defender.Type = BattleReport.OpponentType.Player;
            return report;
        }

        [Fact]
        public void AnAttackIsFoughtAtTheTargetAndTheSurvivorsComeHomeWithTheLoot()
        {
            using var timelines = new TestTimelines();
            var user = UserWithEnemy(timelines, 10);
            var planet = user.Planets.Planet;
            var flight = Attack(user, timelines, 10);
            // Ten fighters against two, so the attack is expected to win, as asserted below.
            var report = Fight(user, flight, 2);
            // Fifty metal of loot, expected back on the home planet once the flight lands.
            report.UserResources = new BattleReport.BattleResources { CapturedResources = new Resources { Metal = 50 } };
            Assert.Equal(BattleReport.ResultType.Win, report.Result);
            // DeadUnits may be null when no attacker died; ?? 0 counts that as no losses. If one
            // fighter died, 9 are expected home.
            var lost = report.Attacker.DeadUnits?.Sum(unit => unit.Count) ?? 0;
            // Read before the flight returns, so the final check counts only the loot.
            var metal = planet.Resources.Metal;

            new ClientMissionReportHandler(user, new NoNpcs()).Apply(report);
            // Each run goes to the latest stop among the running timelines: the first ends the
            // mission step and turns the flight home, the second plays the return leg.
            timelines.RunUntil(timelines.Running.Max(t => t.StopTime));
            Assert.Equal(FlightStatusType.ToHome, flight.Status);
            timelines.RunUntil(timelines.Running.Max(t => t.StopTime));

            Assert.Empty(user.Flights.Flights);
            // All 10 home fighters were sent, so every fighter on the planet now is a survivor.
            Assert.Equal(10 - lost, planet.Fleet.GetUnitCount("Fighter"));
            // Compared to 3 decimal places, as resources here are fractional numbers.
            Assert.Equal(metal + 50, planet.Resources.Metal, 3);
            Assert.Equal(1, user.WinsCount);
        }

        /// <summary>
        /// A flight saved at its target after its battle, and loaded again (as at a login), ends its
        /// mission there and flies home in the time its outward leg took.
        /// </summary>
        [Fact]
        public void AFlightLoadedAtItsTargetEndsItsMissionAndFliesHomeInItsOutwardTime()
        {
            // Prepares the shared protocol before the MessagePack round trip of the user below.
            SA.Shared.SharedProtocol.Init();
            using var timelines = new TestTimelines();
            var user = UserWithEnemy(timelines, 10);
            // Set after UserWithEnemy has created the params, so this distance coefficient is the
            // one the send command uses.
            GameParams.Instance.GlobalDistanceCoef = 10;
            var attack = new SendFleetFlightCmd { Units = TestGame.Fighters(10), TargetPlanet = Target, Mission = FlightMissionType.Attack, Resources = new Resources(), TimeStart = SharedTime.Instance.Now };
            Assert.True(user.Run(attack).Success);
            var flight = user.Flights.FleetFlights.Single();
            // The outward leg's total time, kept to compare with the return leg of the loaded
            // flight at the end.
            var outward = flight.ToTargetTP.Value.TotalTime;
            timelines.RunUntil(flight.TimeFlightEnded);
            var report = Fight(user, flight, 2);
            report.UserResources = new BattleReport.BattleResources();
            // With no resources in the report, the flight is asserted still OnMission after the
            // handler applies it.
            new ClientMissionReportHandler(user, new NoNpcs()).Apply(report);
            Assert.Equal(FlightStatusType.OnMission, flight.Status);

            // A save and a load: the user becomes a UserInfo, goes through MessagePack and is read
            // back.
            var saved = user.ToInfo().MessagePackSerialize().MessagePackDeserialize<UserInfo>();
            // A separate set of timelines, so the loaded user's timers run apart from the first
            // user's.
            using var loadedTimelines = new TestTimelines();
            var loaded = TestGame.CreateUser(loadedTimelines, saved: saved);
            ((UserGalaxy)loaded.Galaxy).AddPlanet(new GalaxyPlanet(Target) { UserId = 2, MccLevel = 1 }.ToPlanetDynamicInfo(), false);
            var again = loaded.Flights.FleetFlights.Single();
            Assert.Equal(FlightStatusType.OnMission, again.Status);

            // Running the loaded timelines to their latest stop ends the mission that the loaded
            // flight resumed.
            loadedTimelines.RunUntil(loadedTimelines.Running.Max(t => t.StopTime));
            Assert.Equal(FlightStatusType.ToHome, again.Status);
            Assert.Equal(outward, again.ToHomeTP.Value.TotalTime);
        }

        /// <summary>
        /// A battle alone, with no user or flight: 10 fighters attack 2 from planet (10, 10).
        /// </summary>
        [Fact]
        public void TheAttackersReportedDamageIsWhatTheDefenderLost()
        {
            TestGame.CreateParams();
            var attacker = new Fleet(new BonusApplicator(null));
            attacker.AddUnits(TestGame.Fighters(10));
            var defence = new Fleet(new BonusApplicator(null));
            defence.AddUnits(TestGame.Fighters(2));
            var report = new BattleCalculator().Battle(
                new Combatant(new List<TechnologyInfo>(), new List<EntityInfo>(), attacker, new PlanetId(10, 10)),
                new DefendingCombatant(new List<TechnologyInfo>(), new List<EntityInfo>(), defence, Target)).GetAsReport();

            // Every one of the 2 defenders dies.
            Assert.Equal(2, report.Defender.DeadUnits.Sum(unit => unit.Count));
            // With the whole defence dead, the attacker's reported damage equals the defence's
            // total hit points as BattleFleet counts them, cast to ulong to match FleetDamage.
            Assert.Equal((ulong)BattleFleet.ConvertFleetToBattleFleet(defence, Target).TotalHp, report.Attacker.FleetDamage);
        }

        [Fact]
        public void ADefeatedFleetNeverComesHomeAndAnImpossibleMissionComesBackWhole()
        {
            using var timelines = new TestTimelines();
            // Four fighters at home; the attack below takes 2 and leaves 2.
            var user = UserWithEnemy(timelines, 4);
            var planet = user.Planets.Planet;
            var flight = Attack(user, timelines, 2);
            // Two attackers against 50 defenders: a defeat.
            var report = Fight(user, flight, 50);
            Assert.Equal(BattleReport.ResultType.Defeat, report.Result);

            new ClientMissionReportHandler(user, new NoNpcs()).Apply(report);
            timelines.RunUntil(timelines.Running.Max(t => t.StopTime));
            Assert.Empty(user.Flights.Flights);
            // Only the 2 fighters that stayed home remain; none of the defeated fleet returns.
            Assert.Equal(2, planet.Fleet.GetUnitCount("Fighter"));

            // A second Attack works here because the defeated flight is gone, which Single inside
            // Attack requires; it sends the last 2 fighters.
            flight = Attack(user, timelines, 2);
            // A NoTarget report ends the mission without a battle, and the flight turns home with
            // ReturnNoAction.
            new ClientMissionReportHandler(user, new NoNpcs()).Apply(MissionImpossibleReport.Create(flight.Id, MissionImpossibleCode.NoTarget));
            Assert.Equal(FlightActionResult.ReturnNoAction, flight.ActionResult);
            // Runs until no timeline is left, since finishing one timeline may start the next leg
            // of the flight.
            while (timelines.Running.Any())
                timelines.RunUntil(timelines.Running.Max(t => t.StopTime));
            Assert.Empty(user.Flights.Flights);
            // Both fighters are back: a mission without a battle loses nothing.
            Assert.Equal(2, planet.Fleet.GetUnitCount("Fighter"));
        }

        /// <summary>
        /// The battle popup (UIPopupSystem.CreateBattleResultPopup) shows the power that the user's side
        /// lost: the report keeps it as a negative difference, the popup as a positive loss.
        /// </summary>
        [Fact]
        public void ADefeatsPopupShowsThePowerTheAttackerLost()
        {
            using var timelines = new TestTimelines();
            var user = UserWithEnemy(timelines, 4);
            // Two attackers against 50 defenders, giving the defeat this popup test needs.
            var report = Fight(user, Attack(user, timelines, 2), 50);
            // The game server fights with the user's power (the stand-in gives Combatant user.Power), which
            // holds at least the power of the fleet that flew; the test user keeps no power of its own.
            report.Attacker.UserPowerBeforeBattle = user.Power + report.Attacker.ShipUnitsPower;
            Assert.Equal(BattleReport.ResultType.Defeat, report.Result);
            // The report keeps the lost power as a negative difference.
            Assert.True(report.Attacker.UserPowerDif < 0);
            // The object is not kept, so only what its construction sets up matters here; the two
            // ranges cover every score from -1 upward, in Blue or Silver.
            new ClientGameParams { UserScoreRangsList = new List<ClientGameParams.UserScoreRangInfo>
            {
                new ClientGameParams.UserScoreRangInfo { MinValue = -1, MaxValue = 100000, Rangs = UserScoreRangs.Blue },
                new ClientGameParams.UserScoreRangInfo { MinValue = 99999, MaxValue = long.MaxValue, Rangs = UserScoreRangs.Silver },
            } };
            // GetUninitializedObject makes a controller without running its constructor, so the
            // test has a GameClient.Instance without starting a client.
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            try
            {
                // The popup reads the user through GameClient.Instance, so the test user is put
                // there by reflection.
                typeof(GameClientController).GetProperty("User").SetValue(GameClient.Instance, user);

                var popup = new BattleResultNotificationPopupModel(report);

                Assert.False(popup.IsVictory);
                Assert.True(popup.HasLosses);
                // The popup shows the same amount as a positive loss: a UserPowerDif of -500 would
                // show as 500.
                Assert.Equal(-report.Attacker.UserPowerDif, popup.BattlePowerLoss);
            }
            finally
            {
                // Cleared so that no later test in the shared collection finds this half-built
                // controller.
                GameClient.Instance = null;
            }
        }

        [Fact]
        public void APveEventRecordsTheFactionOfTheNpc()
        {
            // Two events that differ only in the faction they are given.
            var polymer = new EventsAction();
            polymer.SetPve(100, NpcFaction.Polymer, 1);
            var antimatter = new EventsAction();
            antimatter.SetPve(100, NpcFaction.Antimatter, 1);

            // Each shared NpcFaction value is recorded as the statistics enum's value of the same
            // name.
            Assert.Equal(SA.Shared.Logic.Statistics.Events.PdEnums.NpcFaction.Polymer, polymer.NpcType);
            Assert.Equal(SA.Shared.Logic.Statistics.Events.PdEnums.NpcFaction.Antimatter, antimatter.NpcType);
        }

        [Fact]
        public void ASpyReportEndsTheProbesFlightAndFreesTheTarget()
        {
            using var timelines = new TestTimelines();
            // No fighters: a spy flight takes no units.
            var user = UserWithEnemy(timelines, 0);
            // A plain flight carrying only the GeneralEspionage mission.
            var spy = new SendPlainFlightCmd { TargetPlanet = Target, Mission = FlightMissionType.GeneralEspionage, StartTime = SharedTime.Instance.Now };
            Assert.True(user.Run(spy).Success);
            // OfType<Flight> picks the plain flight, as FleetFlights would not hold it.
            var flight = user.Flights.Flights.OfType<Flight>().Single();
            timelines.RunUntil(flight.TimeFlightEnded);
            // While the probe waits at the target, a second spy at the same planet is refused with
            // Flight_SpyLimitReached.
            Assert.Equal(ErrorCode.Flight_SpyLimitReached, user.Run(spy).ErrorCode);

            // A successful espionage report ends the probe's mission; the run that follows
            // finishes the flight.
            new ClientMissionReportHandler(user, new NoNpcs()).Apply(new EspionageReport { FlightId = flight.Id, Success = true });
            timelines.RunUntil(timelines.Running.Max(t => t.StopTime));

            Assert.Empty(user.Flights.Flights);
            // The same command is sent again with its start time moved to the clock's new time,
            // and it now succeeds.
            spy.StartTime = SharedTime.Instance.Now;
            Assert.True(user.Run(spy).Success);
        }
        /// <summary>
        /// Replaces the user context's map warnings and records, in order, each flight event type
        /// the logic reports.
        /// </summary>
        private sealed class FlightEvents : BaseGlobalMapWarnings
        {
            public readonly List<FlightEventType> Seen = new List<FlightEventType>();
            public override void FlightEventHandler(Flight flight, FlightEventType type) => Seen.Add(type);
        }

        /// <summary>
        /// A flight just sent tells the map that it flies to its target, not that it comes home.
        /// </summary>
        [Fact]
        public void ASentFlightIsAnnouncedAsFlyingToItsTarget()
        {
            using var timelines = new TestTimelines();
            var user = UserWithEnemy(timelines, 4);
            var events = new FlightEvents();
            // Installed by reflection on BaseLogicContext, so the send command below reports its
            // events to this recorder.
            typeof(BaseLogicContext).GetProperty("GlobalMapWarnings").SetValue(user.Context, events);

            var attack = new SendFleetFlightCmd { Units = TestGame.Fighters(2), TargetPlanet = Target, Mission = FlightMissionType.Attack, Resources = new Resources(), TimeStart = SharedTime.Instance.Now };
            Assert.True(user.Run(attack).Success);

            // Exactly one event, ToTarget, and no ToHome, for a flight that has just left.
            Assert.Equal(new[] { FlightEventType.ToTarget }, events.Seen);
        }

        [Fact]
        public void ARecalledFlightTurnsHomeBeforeTheTargetAndCannotBeRecalledTwice()
        {
            using var timelines = new TestTimelines();
            var user = UserWithEnemy(timelines, 4);
            // Three of the four fighters fly; the home fleet keeps one, as the next asserts show.
            var attack = new SendFleetFlightCmd { Units = TestGame.Fighters(3), TargetPlanet = Target, Mission = FlightMissionType.Attack, Resources = new Resources(), TimeStart = SharedTime.Instance.Now };
            Assert.True(user.Run(attack).Success);
            var flight = user.Flights.FleetFlights.Single();
            Assert.Equal(1, user.Planets.Planet.Fleet.GetUnitCount("Fighter"));

            // A recall before arrival turns the flight ToHome at once.
            Assert.True(user.Run(new CancelFlightCmd { FlightId = flight.Id }).Success);
            Assert.Equal(FlightStatusType.ToHome, flight.Status);
            // A flight already heading home cannot be recalled again.
            Assert.False(user.Run(new CancelFlightCmd { FlightId = flight.Id }).Success);
            while (timelines.Running.Any())
                timelines.RunUntil(timelines.Running.Max(t => t.StopTime));

            Assert.Empty(user.Flights.Flights);
            // All four fighters are home: a recalled flight loses nothing.
            Assert.Equal(4, user.Planets.Planet.Fleet.GetUnitCount("Fighter"));
        }
    
        /// <summary>
        /// Two attacks at one planet: when the first is recalled and home, the planet is still the
        /// target of the user's other flight (the galaxy map groups it by that).
        /// </summary>
        [Fact]
        public void APlanetStaysATargetWhileAnotherOwnFlightStillFliesThere()
        {
            using var timelines = new TestTimelines();
            var user = UserWithEnemy(timelines, 4);
            // The client store that the galaxy map reads; it is set up on this user and released
            // with Uninit at the end.
            var store = new global::Client.Wrappers.ClientFlightsStore();
            store.Init(user, false);
            // Two attacks of two fighters each at Target, using all four fighters.
            foreach (var i in new[] { 1, 2 })
            {
                var attack = new SendFleetFlightCmd { Units = TestGame.Fighters(2), TargetPlanet = Target, Mission = FlightMissionType.Attack, Resources = new Resources(), TimeStart = SharedTime.Instance.Now };
                Assert.True(user.Run(attack).Success);
            }
            var first = user.Flights.FleetFlights.First();
            // With both attacks flying, Target counts as the target of an outgoing flight.
            Assert.True(store.IsOutcomingFlightEntity(Target));

            Assert.True(user.Run(new CancelFlightCmd { FlightId = first.Id }).Success);
            // Runs to the earliest stop each time, so the clock moves no further than needed to
            // bring the recalled flight home, and the other flight is still on its way.
            while (user.Flights.Flights.Contains(first))
                timelines.RunUntil(timelines.Running.Min(t => t.StopTime));

            // Only the second attack is left.
            Assert.Single(user.Flights.Flights);
            // Target still counts as a target, held by the remaining flight.
            Assert.True(store.IsOutcomingFlightEntity(Target));
            store.Uninit();
        }

        /// <summary>
        /// The send command flies attacks and spies only: a transport or a reinforcement, even to
        /// a planet that the sender counts as its own, is refused and nothing leaves the planet
        /// (the map popup keeps both buttons locked).
        /// </summary>
        [Fact]
        public void ATransportOrAReinforcementIsRefusedAndNothingLeaves()
        {
            using var timelines = new TestTimelines();
            var sender = UserWithEnemy(timelines, 4);
            // A second planet that the sender's galaxy counts as the sender's own.
            var colony = new PlanetId(30, 10);
            ((UserGalaxy)sender.Galaxy).AddPlanet(new GalaxyPlanet(colony) { UserId = sender.Id, MccLevel = 1 }.ToPlanetDynamicInfo(), false);
            var metal = sender.Planets.Planet.Resources.Metal;
            foreach (var mission in new[] { FlightMissionType.Transport, FlightMissionType.Reinforce })
            {
                // Two fighters and 15 metal, both of which must stay on the planet when the
                // command is refused.
                var send = new SendFleetFlightCmd { Units = TestGame.Fighters(2), TargetPlanet = colony, Mission = mission, Resources = new Resources { Metal = 15 }, TimeStart = SharedTime.Instance.Now };
                // Each of the two missions is refused with Flight_MissionNotSupported.
                Assert.Equal(ErrorCode.Flight_MissionNotSupported, sender.Run(send).ErrorCode);
            }
            Assert.Empty(sender.Flights.Flights);
            Assert.Equal(4, sender.Planets.Planet.Fleet.GetUnitCount("Fighter"));
            Assert.Equal(metal, sender.Planets.Planet.Resources.Metal, 3);
        }

        /// <summary>
        /// A rapid-fire row of the send screen's unit details follows its table's parent: narrower
        /// than the row's base size, it takes the parent's width and keeps its own height.
        /// </summary>
        [Fact]
        public void ARapidFireRowNarrowsWithItsPanelAndKeepsItsHeight()
        {
            var panel = new UnityEngine.GameObject("panel").AddComponent<UIWidget>();
            panel.SetDimensions(400, 400);
            var table = new UnityEngine.GameObject("againstTable").AddComponent<UITable>();
            table.transform.SetParent(panel.transform);
            // The row sits under the table, which sits under the 400 by 400 panel; its base size
            // is 200 by 100.
            var row = new UnityEngine.GameObject("Prefab_RapidFireItem").AddComponent<UIWidget>();
            row.transform.SetParent(table.transform);
            row.SetDimensions(200, 100);
            // The helper ties the row to the table, whose parent is the panel.
            row.gameObject.AddComponent<NTableSizeAdaptingWidgetAndPanelHelper>().Init(table);

            // The panel narrows to 150, below the row's base width of 200.
            panel.SetDimensions(150, 400);

            // The row takes the panel's 150 as its width and keeps its own height of 100.
            Assert.Equal((150, 100), (row.width, row.height));
            // Destroying the panel's GameObject also destroys the table and the row under it.
            UnityEngine.Object.DestroyImmediate(panel.gameObject);
        }
    }
}
