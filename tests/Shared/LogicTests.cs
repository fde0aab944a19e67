using System;
using System.Linq;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.UserLogic;
using Xunit;

namespace Tests.Shared
{
    public class LogicTests
    {
        [Fact]
        public void QuestProgressCompletesAtItsTotalAndClampsBeyondIt()
        {
            var info = new UserQuestProgressInfo { AmountTotal = 10, AmountCompleted = 0 };
            var progress = new UserQuestProgress(info);
            float reported = -1f;
            progress.OnProgressChanged += p => reported = p;

            progress.Add(4);
            Assert.False(progress.IsComplete);
            Assert.Equal(0.4f, progress.Progress, 3);
            Assert.Equal(0.4f, reported, 3);
            Assert.Equal("40%", progress.ToString());

            progress.Add(9);
            Assert.True(progress.IsComplete);
            Assert.Equal(13, info.AmountCompleted);
            Assert.Equal(1f, progress.Progress);
        }

        [Fact]
        public void CompletingAQuestProgressFillsItToTheTotal()
        {
            var progress = new UserQuestProgress(new UserQuestProgressInfo { AmountTotal = 3, AmountCompleted = 1 });

            progress.Complete();

            Assert.True(progress.IsComplete);
            Assert.Equal(3, progress.AmountCompleted);
            Assert.Equal(3, progress.ToInfo().AmountCompleted);
        }
    
        [Fact]
        public void BuildingUpgradeTakesItsCostAndCompletesAfterItsTime()
        {
            var gameParams = TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var planet = user.Planets.Planet;
            var cost = gameParams.GetBuilding("Mcc", 2).Resources;
            var before = planet.Resources;

            var cmd = new StartBuildingProcessCmd { EntityId = "Mcc" };
            Assert.True(cmd.Validate(user).Success);
            Assert.True(cmd.Execute(user).Success);

            Assert.Equal(before.Metal - cost.Metal, planet.Resources.Metal, 3);
            Assert.Equal(before.Polymer - cost.Polymer, planet.Resources.Polymer, 3);
            var construction = planet.BuildingsModule.GetConstruction("Mcc");
            Assert.Equal(TimeSpan.FromSeconds(60), construction.Timeline.StopTime - construction.Timeline.StartTime);

            timelines.RunUntil(construction.Timeline.StopTime.AddSeconds(-1));
            Assert.Equal(1, planet.BuildingsModule.GetBuildingLevel("Mcc"));
            timelines.RunUntil(construction.Timeline.StopTime);
            Assert.Equal(2, planet.BuildingsModule.GetBuildingLevel("Mcc"));
            Assert.Null(planet.BuildingsModule.GetConstruction("Mcc"));
        }
    }
}
