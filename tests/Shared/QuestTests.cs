using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Modules.UserLogic.VisualEvents;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class QuestTests
    {
        private static UserQuestInfo BuildQuest(int id, int level) => new UserQuestInfo
        {
            QuestId = new QuestIdInfo { Id = id, ActionType = QuestActionType.Build },
            QuestConfig = new QuestConfigInfo
            {
                ActionParams = new IdLvlActionParams { TargetId = "Mcc", Level = level },
                Reward = new List<UserQuestRewardInfo> { new PremiumUserQuestReward { Quantity = 25 } },
            },
        };

        [Fact]
        public void AReachedQuestPaysItsRewardOnceAndAnUnreachedOneIsRefused()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            user.Quests.StartQuests(new[] { BuildQuest(1, 1), BuildQuest(2, 2) });

            Assert.Equal(ErrorCode.Quest_NotCompletedYet, user.Run(new GetQuestRewardCmd { QuestId = 2 }).ErrorCode);
            Assert.True(user.Run(new GetQuestRewardCmd { QuestId = 1 }).Success);

            Assert.Equal(25u, user.PremiumModule.Total);
            Assert.True(user.Quests.IsQuestCompleted(1));
            Assert.Equal(ErrorCode.Quest_Null, user.Run(new GetQuestRewardCmd { QuestId = 1 }).ErrorCode);
        }

        [Fact]
        public void FinishingTheTutorialMarksItPassedWithoutTheNicknamePrompt()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);

            Assert.True(user.Run(new FinishTutorialCmd()).Success);

            Assert.True(user.PassedTutorial);
            Assert.Empty(user.VisualEvents.Events);
        }

        [Fact]
        public void ARewardItemMovesIntoTheInventoryOnce()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            user.Inventory.GiveReward("league", new ItemInfo[] { new NormalItemInfo { Id = "Metal_Pack", Count = 2 } });
            var claim = new ApplyRewardItemCmd { RewardId = user.Inventory.Rewards.Single().Id, ItemId = "Metal_Pack" };

            Assert.True(user.Run(claim).Success);

            Assert.Equal(2, user.Inventory.GetItemCount("Metal_Pack"));
            Assert.Empty(user.Inventory.Rewards);
            Assert.Equal(ErrorCode.Item_Null, user.Run(claim).ErrorCode);
        }

        [Fact]
        public void AnUpgradedBuildingLeavesANoticeUntilItIsAcknowledged()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            Assert.True(user.Run(new StartBuildingProcessCmd { EntityId = "Mcc" }).Success);
            timelines.RunUntil(timelines.Running.Single().StopTime);

            var notice = Assert.IsType<BuildingUpgradedVisualEvent>(user.VisualEvents.Events.Single());
            Assert.Equal("Mcc", notice.Building);

            Assert.True(user.Run(new RemoveVisualEventCmd { Id = notice.EventId }).Success);
            Assert.Empty(user.VisualEvents.Events);
        }
    }
}
