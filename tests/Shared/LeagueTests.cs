using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports.Leagues;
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

        private static UserLeagueParam League(int id, long minPower) => new UserLeagueParam
        {
            Id = id, MinPower = minPower, MaxPower = long.MaxValue, LeagueName = "League " + id,
            Reward = new ItemInfo[] { new NormalItemInfo { Id = "Metal_Pack", Count = 1 } },
        };
    }
}
