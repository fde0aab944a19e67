/*
 * Tests quest rewards, quest dependencies, the tutorial finish, reward items, building notices and
 * several client screens, each on a fresh user from TestGame with its own TestTimelines. The logic
 * tests run commands through the Run extension, which validates before it executes, and then read
 * error codes, premium, inventory and visual events. The screen tests fill client singletons
 * (MainApplication, GameClient.Instance, QUATELORSystem.Instance) with reflection or uninitialized
 * objects before building the model or screen under test. Each of those tests clears, destroys or
 * restores what it filled in a finally block, so the state does not reach other tests that read
 * the same statics.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Client.Base;
using Client.Wrappers;
using Core;
using Core.Resources.Atlases;
using QUATELOR;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Modules.UserLogic.Quests.Dependencies;
using SA.Shared.Logic.Modules.UserLogic.VisualEvents;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived;
using SA.Shared.Logic.Transferable.Quests;
using UI.NScreens.NBuildingScreen;
using UI.NScreens.NQuestScreen;
using UnityEngine;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, which these tests rely on because
    /// they set static singletons and the shared clock.
    /// </summary>
    [Collection("Shared logic")]
    public class QuestTests
    {
        /// <summary>
        /// The user from TestGame starts with Mcc at level 1, so BuildQuest(1, 1) is already
        /// reached and BuildQuest(2, 2) is not; either one pays 25 premium.
        /// </summary>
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
            // Both quests are started together, so the test can check an unreached quest and a
            // reached one on the same user.
            user.Quests.StartQuests(new[] { BuildQuest(1, 1), BuildQuest(2, 2) });

            // Run returns the validation result without executing, so the refused claim of quest 2
            // changes nothing.
            Assert.Equal(ErrorCode.Quest_NotCompletedYet, user.Run(new GetQuestRewardCmd { QuestId = 2 }).ErrorCode);
            Assert.True(user.Run(new GetQuestRewardCmd { QuestId = 1 }).Success);

            // The total is exactly the reward's 25, so the successful claim paid once and the
            // refused claim paid nothing.
            Assert.Equal(25u, user.PremiumModule.Total);
            Assert.True(user.Quests.IsQuestCompleted(1));
            // Once rewarded, the quest is no longer found, so a second claim fails with Quest_Null
            // and cannot pay twice.
            Assert.Equal(ErrorCode.Quest_Null, user.Run(new GetQuestRewardCmd { QuestId = 1 }).ErrorCode);
        }

        [Fact]
        public void AStartedQuestStaysStartedOnceCompletedAndRewarded()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            // The dependency checks whether quest 1 has been started; it is built before the quest
            // starts, and then read against the user each time.
            var started = new QuestStartedDependency(new QuestStartedDependencyInfo { TargetId = 1 });
            user.Quests.StartQuests(new[] { BuildQuest(1, 1) });

            Assert.True(started.IsComplete(user));
            Assert.True(user.Run(new GetQuestRewardCmd { QuestId = 1 }).Success);
            // Reading it again after the reward shows that completing and rewarding the quest does
            // not make it count as unstarted.
            Assert.True(started.IsComplete(user));
        }

        /// <summary>
        /// The quests screen (NQuestScreenV2Model.FillQuestData) of a user whose every quest is reached, so none is left
        /// to recommend, lists them all and recommends none.
        /// </summary>
        [Fact]
        public void TheQuestsScreenListsEveryQuestWhenNoneIsLeftToRecommend()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            user.Quests.StartQuests(new[] { BuildQuest(1, 1) });
            // The quests screen model reads client singletons, so the application object and a
            // client controller are made first.
            MainApplication.Create(null);
            // GetUninitializedObject makes the controller without running its constructor; only
            // the two properties set below are filled.
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            typeof(GameClientController).GetProperty("User").SetValue(GameClient.Instance, user);
            typeof(GameClientController).GetProperty("LocalQuests").SetValue(GameClient.Instance, new ClientLocalQuests());
            try
            {
                var model = new NQuestScreenV2Model();
                model.FillQuestData();

                // The only quest is already reached, so nothing is left to recommend and
                // RecommendedQuest stays null, yet the list still shows quest 1.
                Assert.Null(model.RecommendedQuest);
                Assert.Equal(new[] { 1 }, model.QuestListData.Select(q => q.Quest.Id));
            }
            finally
            {
                // Clearing the client and destroying the application object keeps them out of
                // later tests that call MainApplication.Create.
                GameClient.Instance = null;
                UnityEngine.Object.DestroyImmediate(MainApplication.Instance.gameObject);
            }
        }

        /// <summary>
        /// A quest's reward row (NQuestRewardListItem) takes a ship pack's unit sprite from the icons atlas and an item's
        /// icon from the items atlas, as the league reward rows do.
        /// </summary>
        [Fact]
        public void AQuestRewardRowTakesItsIconFromTheAtlasThatHoldsIt()
        {
            TestGame.CreateParams();
            MainApplication.Create(null);
            // Two separate atlases let the asserts tell which of them the row picked, by
            // reference.
            var atlases = new GameObject().AddComponent<AtlasProvider>();
            var icons = new GameObject().AddComponent<UIAtlas>();
            var items = new GameObject().AddComponent<UIAtlas>();
            Set(atlases, "_iconsAtlas", icons);
            Set(atlases, "_itemsAtlas", items);
            // The row looks up its atlases through MainApplication.Instance, so the provider is
            // installed there.
            MainApplication.Instance.AtlasProvider = atlases;
            // With no prefab to wire it, the row's private icon and quantity fields are filled by
            // hand.
            var row = new GameObject().AddComponent<NQuestRewardListItem>();
            var icon = new GameObject().AddComponent<UISprite>();
            Set(row, "_icon", icon);
            Set(row, "_quantity", new GameObject().AddComponent<UILabel>());
            try
            {
                row.Setup(new CustomShipPackUserQuestReward { ShipId = "Fighter", Quantity = 3 });
                Assert.Same(icons, icon.atlas);
                // The same row is set up a second time, so the assert also shows that Setup
                // replaces the atlas chosen by the earlier call.
                row.Setup(new ItemUserQuestReward { TargetId = "Metal_Pack", Quantity = 2 });
                Assert.Same(items, icon.atlas);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(MainApplication.Instance.gameObject);
            }
        }

        /// <summary>
        /// Writes a non-public instance field by name. GetField returns null for a wrong name, so a
        /// misspelled field fails here with a NullReferenceException.
        /// </summary>
        private static void Set(object owner, string field, object value) =>
            owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);

        [Fact]
        public void FinishingTheTutorialMarksItPassedWithoutTheNicknamePrompt()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);

            Assert.True(user.Run(new FinishTutorialCmd()).Success);

            Assert.True(user.PassedTutorial);
            // Finishing the tutorial leaves the visual event list empty, so no nickname prompt or
            // any other notice was queued.
            Assert.Empty(user.VisualEvents.Events);
        }

        [Fact]
        public void ARewardItemMovesIntoTheInventoryOnce()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            // The reward is given with a source name and held as a pending reward; it is not yet
            // in the inventory.
            user.Inventory.GiveReward("league", new ItemInfo[] { new NormalItemInfo { Id = "Metal_Pack", Count = 2 } });
            // The single pending reward's id is used, and the same command object is run twice
            // below.
            var claim = new ApplyRewardItemCmd { RewardId = user.Inventory.Rewards.Single().Id, ItemId = "Metal_Pack" };

            Assert.True(user.Run(claim).Success);

            Assert.Equal(2, user.Inventory.GetItemCount("Metal_Pack"));
            // Claiming the only item of the reward removes the reward itself.
            Assert.Empty(user.Inventory.Rewards);
            // The second claim finds no such item and fails with Item_Null, so the two packs are
            // given only once.
            Assert.Equal(ErrorCode.Item_Null, user.Run(claim).ErrorCode);
        }

        [Fact]
        public void AnUpgradedBuildingLeavesANoticeUntilItIsAcknowledged()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            Assert.True(user.Run(new StartBuildingProcessCmd { EntityId = "Mcc" }).Success);
            // The upgrade is the only running timeline; RunUntil moves the clock to its stop time
            // and runs its callback, which finishes the upgrade.
            timelines.RunUntil(timelines.Running.Single().StopTime);

            var notice = Assert.IsType<BuildingUpgradedVisualEvent>(user.VisualEvents.Events.Single());
            Assert.Equal("Mcc", notice.Building);

            // The notice stays until it is removed by its EventId.
            Assert.True(user.Run(new RemoveVisualEventCmd { Id = notice.EventId }).Success);
            Assert.Empty(user.VisualEvents.Events);
        }

        /// <summary>
        /// A route asked for from a building screen (NavigationMap.GetPathToScreen) starts at that building's screen,
        /// as the map keys it: from the bunker's screen the quests lie through the base.
        /// </summary>
        [Fact]
        public void ARouteFromABuildingsScreenStartsAtThatBuilding()
        {
            TestGame.CreateParams();
            var screen = new GameObject("BuildingScreen").AddComponent<NBuildingScreen>();
            // The route's start is keyed by the building's id, read from this private field of the
            // EntityScreen base class.
            typeof(EntityScreen).GetField("ModelParamsCurrentOrProcessing", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(screen, new BuildingParams { Id = "Bunker" });
            // An uninitialized QUATELORSystem skips its constructor; only CurrentScreen is given a
            // value.
            var system = (QUATELORSystem)RuntimeHelpers.GetUninitializedObject(typeof(QUATELORSystem));
            typeof(QUATELORSystem).GetProperty("CurrentScreen").SetValue(system, screen);
            var instance = typeof(QUATELORSystem).GetProperty("Instance");
            // The static Instance is saved so that the finally block can put it back.
            var previous = instance.GetValue(null);
            instance.SetValue(null, system);
            try
            {
                var path = new NavigationMap().GetPathToScreen(ScreenType.Quests);

                // From the bunker's screen the route runs through the base to the quests.
                Assert.Equal(new[] { "Building:Bunker", "Base", "Quests" }, path.Select(UINavigationSystemHelper.ToLogString));
            }
            finally
            {
                instance.SetValue(null, previous);
            }
        }
    }
}
