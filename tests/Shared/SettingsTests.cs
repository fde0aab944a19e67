/*
 * Runs single user commands through TestGame's Run helper and checks the state each one leaves
 * behind. The tests cover push preferences, one-time rate-us rewards, merge-news flags, collecting
 * a reward pack, and a community visit that completes a quest. Every test creates the params and a
 * fresh user, so nothing carries over from one test to the next except the shared clock, which the
 * disposed timelines reset.
 */
using System;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Modules.UserLogic.RateUs;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.SharedLogic.Modules.UserLogic.News;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class SettingsTests
    {
        [Fact]
        public void PushSettingsTakeTheChosenPushesAndEnemyPowerThreshold()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);

            // PushTypes is a flag set, so both chosen bits must be kept together and not just the
            // last one.
            Assert.True(user.Run(new ChangePushSettings { PushTypes = PushTypes.Attack | PushTypes.Twc, MinPower = 5000 }).Success);

            Assert.Equal(PushTypes.Attack | PushTypes.Twc, user.PushSettings.AllowedPushes);
            Assert.Equal(5000, user.PushSettings.MinEnemyPower);
        }

        [Fact]
        public void EachRateUsRewardIsPaidOnce()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var graphics = new ReceiveRateUsRewardCmd { Type = (byte)RateUsType.Graphics };

            Assert.True(user.Run(graphics).Success);
            // The second run fails in Validate, so Execute never runs and no second reward is
            // paid.
            Assert.Equal(ErrorCode.RateUs_RewardAlreadyReceived, user.Run(graphics).ErrorCode);
            Assert.True(user.Run(new ReceiveRateUsRewardCmd { Type = (byte)RateUsType.Gameplay }).Success);

            // RateUsScreenReward is 50 in the test params, and two different types were each paid
            // once: 50 + 50 = 100.
            Assert.Equal(100u, user.PremiumModule.Total);
        }

        [Fact]
        public void MergeNewsAreMarkedSeenByTheirType()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);

            Assert.True(user.Run(new MarkMergeNewsAsSeenCmd { Type = (byte)NewsType.Breaking }).Success);

            Assert.True(user.MergeBreakingNewsSeen);
            // Marking breaking news leaves the ordinary merge-news flag untouched.
            Assert.False(user.MergeNewsSeen);
            // kept in the stored user, so that the next login shows the news no more
            Assert.True(user.ToInfo().StatsModule.MergeBreakingNewsSeen);
        }

        [Fact]
        public void ARewardsPremiumPackIsCollectedByItsEmptyIdAndPaysItsQuantity()
        {
            // the welcome reward's premium pack: collecting it (75 premium or more) is what calls the rate-us screen
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var pack = new CustomPremiumPackInfo { TypeId = "CustomPremium", Count = 100, Quantity = 100 };
            user.Inventory.Rewards.Add(new CustomReward(5, "Reward_Welcome", new ItemInfo[] { pack }, DateTime.UtcNow));

            // Reward 6 does not exist, so the command fails with Item_Null before anything is
            // paid.
            Assert.Equal(ErrorCode.Item_Null, user.Run(new ApplyRewardItemCmd { RewardId = 6, ItemId = null }).ErrorCode);
            // A null ItemId picks the pack inside reward 5.
            Assert.True(user.Run(new ApplyRewardItemCmd { RewardId = 5, ItemId = null }).Success);

            Assert.Equal(100u, user.PremiumModule.Total);
            // Once its only item is collected, the whole reward is removed from the inventory.
            Assert.Empty(user.Inventory.Rewards);
        }

        [Fact]
        public void VisitingTheCommunityCompletesItsQuest()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            user.Quests.StartQuests(new[]
            {
                new UserQuestInfo
                {
                    // Quantity 1 means one visit is enough to complete quest 7.
                    QuestId = new QuestIdInfo { Id = 7, ActionType = QuestActionType.VisitFaceBookGroup },
                    QuestConfig = new QuestConfigInfo { ActionParams = new QntActionParams { Quantity = 1 } },
                },
            });
            Assert.False(user.Quests.IsQuestCompleted(7));

            Assert.True(user.Run(new MarkFaceBookGroupAsVisitedCmd()).Success);

            Assert.True(user.FaceBookGroupVisited);
            Assert.True(user.Quests.IsQuestCompleted(7));
        }
    }
}
