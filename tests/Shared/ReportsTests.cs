using SA.Shared.Client.Context;
using SA.Shared.Client.NoticeSystem;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class ReportsTests
    {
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
            planet.Fleet.AddUnits(TestGame.Fighters(20));
            var before = planet.Resources.Metal;
            var dead = TestGame.Fighters(8);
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
            Assert.Equal(before - 500, planet.Resources.Metal, 3);
        }
    }
}
