/*
 * Tests how battle and spy reports reach the client. A report handler applies a lost defence to
 * the user's fleet, workshop and resources. A report store sorts reports into screen tabs and
 * keeps unread counts. The report power view model decides whether the user's turrets are shown.
 * Each test builds fresh params and a user through TestGame. The tests share the "Shared logic"
 * collection, so xUnit runs them one at a time with the other shared-logic tests; this matters
 * because they touch static state such as GameClient.Instance and the shared clock.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Client.Base;
using Client.Wrappers;
using SA.Shared.Client;
using SA.Shared.Client.Context;
using SA.Shared.Client.NoticeSystem;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens;
using UI.NScreens.NMessengerScreen.Model;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class ReportsTests
    {
        /// <summary>
        /// Both calls do nothing, so applying a report never removes or marks an NPC station, and
        /// the test checks only the user's side.
        /// </summary>
        private sealed class NoNpcs : INpcRemover
        {
            public void RemoveNpcStation(PlanetId id) { }
            public void MarkNpcDestroyed(PlanetId id) { }
        }

        [Fact]
        public void ALostDefenceTakesTheDeadShipsToTheWorkshopAndTheLootFromThePlanet()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            // Twenty fighters start on the home planet and eight of them die in the report, so 20
            // - 8 = 12 must stay.
            planet.Fleet.AddUnits(TestGame.Fighters(20));
            var before = planet.Resources.Metal;
            var dead = TestGame.Fighters(8);
            // The user is the defender, and the report lists the dead fighters and 500 metal as
            // captured resources.
            var report = new BattleReport
            {
                Result = BattleReport.ResultType.Win,
                Attacker = { UserId = 2, Type = BattleReport.OpponentType.Player },
                Defender = { UserId = user.Id, PlanetId = planet.Id, DeadUnits = dead },
                UserResources = new BattleReport.BattleResources { CapturedResources = new Resources { Metal = 500 } },
            };

            new ClientMissionReportHandler(user, new NoNpcs()).Apply(report);

            Assert.Equal(12, planet.Fleet.GetUnitCount("Fighter"));
            Assert.True(user.Warp.HasUnits(dead));
            // The last argument is the precision, so the metal is compared to three decimal
            // places.
            Assert.Equal(before - 500, planet.Resources.Metal, 3);
        }

        /// <summary>
        /// The reports screen: a report about a player goes to the players' tab, one about an NPC to the pirates', any
        /// other (a warning) to the notices; reading one counts the menu's badge down, and what is read stays read.
        /// </summary>
        [Fact]
        public void ReadingAReportCountsTheBadgeDownInItsTab()
        {
            using var timelines = new TestTimelines();
            var store = new ClientReportStore();
            var badge = new Dictionary<ClientReportStore.ReportCategory, int>();
            // The handler stores only the latest count for each category, so after every event the
            // dictionary holds what the menu badge would show.
            store.UnreadCounterChanged += (category, count) => badge[category] = count;
            var warning = new WarningReport { Id = 1, IsUnread = true };
            var spied = new DefenderEspionageReport { Id = 2, IsUnread = true };
            var pirates = new EspionageReport { Id = 3, IsUnread = true, OpponentParticipant = new NpcParticipantInfo() };
            // IsUnread is left unset here, so only three of the four reports count as unread.
            var player = new EspionageReport { Id = 4, OpponentParticipant = new UserParticipantInfo() };
            store.OnOfflineReportsCommand(new Report[] { warning, spied, pirates, player });

            Assert.Equal(ReportCategoryTab.None, ReportsScreenModel.GetTab(warning));
            Assert.Equal(ReportCategoryTab.Players, ReportsScreenModel.GetTab(spied));
            Assert.Equal(ReportCategoryTab.Npc, ReportsScreenModel.GetTab(pirates));
            Assert.Equal(ReportCategoryTab.Players, ReportsScreenModel.GetTab(player));
            Assert.Equal(3, store.GetTotalUnreadCount());
            // LastNumber is 4, the id of the last report in the batch and also the highest one.
            Assert.Equal(4, store.LastNumber);

            store.MarkAsRead(spied, ClientReportStatus.Read);
            Assert.Equal(2, store.GetTotalUnreadCount());
            // The defender's spy report shares the Espionage category with the pirates' report,
            // which is still unread, so this badge drops to 1 and not to 0.
            Assert.Equal(1, badge[ClientReportStore.ReportCategory.Espionage]);
            Assert.False(spied.IsUnread);

            // A later SeenInList status must not make a report that is already read unread again.
            store.MarkAsRead(spied, ClientReportStatus.SeenInList);
            Assert.True(store.IsRead(spied));
            store.MarkAsRead(warning, ClientReportStatus.Read);
            store.MarkAsRead(pirates, ClientReportStatus.Read);
            Assert.Equal(0, store.GetTotalUnreadCount());
        }

        /// <summary>
        /// The report screen keeps its power block: a battle in which the user defended shows the user's turrets; the
        /// spy report opened next has no battle, so no turret block shows.
        /// </summary>
        [Fact]
        public void ASpyReportOpenedAfterADefenceShowsNoTurrets()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            new LeaguesParams { UserLeagues = new UserLeagueParam[0], CorporationLeagues = new LeagueParam[0] };
            // GetUninitializedObject builds the controller without running its constructor. The
            // User property is then set through reflection, which lets the view model find the
            // current user without a running client.
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            typeof(GameClientController).GetProperty("User", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(GameClient.Instance, user);
            try
            {
                var power = new ReportPowerViewModel();
                power.Initialize();
                var defence = new BattleReport { Attacker = { UserId = 2, Type = BattleReport.OpponentType.Player },
                    Defender = { UserId = user.Id, PlanetId = user.Planets.Planet.Id, Type = BattleReport.OpponentType.Player } };
                power.Activate(new ReportViewParams(new BattleReportViewInfo(defence), null));
                Assert.True(power.ShowUserTurrets);
                // The Deactivate step between the two reports is what is under test: the turret
                // flag from the battle must not carry over into the spy report.
                power.Deactivate();

                var spied = new EspionageReport { InitiatorParticipant = new UserParticipantInfo(), OpponentParticipant = new UserParticipantInfo() };
                power.Activate(new ReportViewParams(new EspionageReportViewInfo(spied), null));
                Assert.False(power.ShowUserTurrets);
            }
            finally
            {
                // Resetting in finally stops a failing assert from leaving the fake client behind
                // for the next test in the collection.
                GameClient.Instance = null;
            }
        }
    }
}
