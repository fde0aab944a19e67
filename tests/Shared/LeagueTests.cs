using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports.Leagues;
using UI.NScreens.LeagueScreen.Model;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class LeagueTests
    {
        [Fact]
        public void ClimbingLeaguesPaysEachLeagueClimbedOnceAndADropPaysNothing()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            new LeaguesParams
            {
                UserLeagues = new[] { League(1, 0), League(2, 100), League(3, 500) },
                CorporationLeagues = new LeagueParam[0],
            };
            var handler = new LeagueChangedReportHandler(user);

            handler.Apply(new UserLeagueChangedReport { PreviousLeagueId = 1, NewLeagueId = 3 });
            handler.Apply(new UserLeagueChangedReport { PreviousLeagueId = 3, NewLeagueId = 2 });
            handler.Apply(new UserLeagueChangedReport { PreviousLeagueId = 2, NewLeagueId = 3 });

            Assert.Equal(2, user.Inventory.FindItem("Metal_Pack").Count);
        }

        /// <summary>
        /// The league screen falls back to Diamond, the league system lists the five levels of each
        /// kind and a level's chest opens the reward popup (LeagueHelper reads them by level): the
        /// shipped leagues hold every level of both kinds, each with its own chest, and the players'
        /// leagues leave no power between them.
        /// </summary>
        [Fact]
        public void TheShippedLeaguesHoldEveryLevelOfBothKindsWithItsChest()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "UI", "Resources")))
                dir = dir.Parent;
            var json = File.ReadAllText(Path.Combine(dir.FullName, "UI", "Resources", "EmbeddedSettings", "Params", "LeaguesParams.json"));
            var leagues = JsonConvert.DeserializeObject<LeaguesParams>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });

            foreach (var level in Enumerable.Range(1, LeagueSettings.LeaguesCount).Select(id => (LeagueLevel)id))
                foreach (var type in new[] { LeagueType.Players, LeagueType.Corporations })
                {
                    Assert.Equal((int)level, LeagueHelper.GetLeagueParams(type, level).Id);
                    var chest = LeagueHelper.GetLeagueChestInfo(type, level);
                    Assert.Equal(level.ToString(), chest.League);
                    Assert.Equal(type == LeagueType.Corporations, chest.IsCorporate);
                }
            Assert.All(leagues.UserLeagues.Skip(1), l => Assert.Equal(leagues.UserLeagues[l.Id - 2].MaxPower + 1, l.MinPower));
            Assert.Equal(LeagueType.Players, LeagueType.Solo); // InventoryHelper.HasLeagueReward finds the players' rewards under Solo
        }

        private static UserLeagueParam League(int id, long minPower) => new UserLeagueParam
        {
            Id = id, MinPower = minPower, MaxPower = long.MaxValue, LeagueName = "League " + id,
            Reward = new ItemInfo[] { new NormalItemInfo { Id = "Metal_Pack", Count = 1 } },
        };
    }
}
