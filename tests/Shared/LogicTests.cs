using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Storable.Quests;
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
    }
}
