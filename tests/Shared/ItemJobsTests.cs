/*
 * Tests of quests, rewards, chests, shop purchases and store purchases, each on a fresh user that
 * TestGame builds with its own TestTimelines. Commands go through user.Run, and the tests check
 * its Success or ErrorCode and then the inventory or premium balance. Tests that reach client
 * helpers such as InventoryHelper or the dialog manager set GameClient.Instance to an
 * uninitialized GameClientController, put the user on it by reflection and clear it in finally, so
 * no later test in the shared collection sees it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Client.Base;
using Client.Helpers;
using Core;
using QUATELOR.Deprecated.Dialogs;
using Core.Purchasing;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Modules.UserLogic.VisualEvents;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens.NShopScreen;
using UnityEngine;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class ItemJobsTests
    {
        [Fact]
        public void ABuildingQuestCompletesWhenTheUpgradeFinishesAndThenPays()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            user.Quests.StartQuests(new[]
            {
                new UserQuestInfo
                {
                    // Quest 7 is a Build quest for the Mcc at level 2, and it rewards 2
                    // Metal_Pack.
                    QuestId = new QuestIdInfo { Id = 7, ActionType = QuestActionType.Build },
                    QuestConfig = new QuestConfigInfo
                    {
                        ActionParams = new IdLvlActionParams { TargetId = "Mcc", Level = 2 },
                        Reward = new List<UserQuestRewardInfo> { new ItemUserQuestReward { TargetId = "Metal_Pack", Quantity = 2 } },
                    },
                },
            });
            // Starts the Mcc upgrade; the quest stays open until the upgrade finishes.
            Assert.True(user.Run(new StartBuildingProcessCmd { EntityId = "Mcc" }).Success);
            Assert.False(user.Quests.IsQuestCompleted(7));

            // The upgrade is the only running timeline; running it to its stop finishes the
            // upgrade and completes the quest.
            timelines.RunUntil(timelines.Running.Single().StopTime);

            Assert.True(user.Quests.IsQuestCompleted(7));
            // Claiming the reward puts its 2 packs into the inventory.
            Assert.True(user.Run(new GetQuestRewardCmd { QuestId = 7 }).Success);
            Assert.Equal(2, user.Inventory.GetItemCount("Metal_Pack"));
        }

        [Fact]
        public void AChestClaimedFromTheRewardCentreOpensIntoItsItems()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            // A single chest holding 3 Metal_Pack and 1 Shield_Bought.
            var chest = new CustomChestItemInfo
            {
                Id = "Chest_League", TypeId = "CustomChest", Count = 1, League = "Bronze",
                Items = new ItemInfo[] { new NormalItemInfo { Id = "Metal_Pack", Count = 3 }, new NormalItemInfo { Id = "Shield_Bought", Count = 1 } },
            };
            // The chest arrives as a pending reward, not yet as an inventory item.
            user.Inventory.GiveReward("league", new ItemInfo[] { chest });

            // Claiming takes the chest out of the only pending reward and into the inventory,
            // where ApplyItemCmd can then open it.
            Assert.True(user.Run(new ApplyRewardItemCmd { RewardId = user.Inventory.Rewards.Single().Id, ItemId = "Chest_League" }).Success);
            Assert.True(user.Run(new ApplyItemCmd { Id = "Chest_League" }).Success);

            Assert.Equal(3, user.Inventory.GetItemCount("Metal_Pack"));
            Assert.Equal(1, user.Inventory.GetItemCount("Shield_Bought"));
            // The only chest was used up by opening it, so a second open finds no item.
            Assert.Equal(ErrorCode.Item_Null, user.Run(new ApplyItemCmd { Id = "Chest_League" }).ErrorCode);
        }

        /// <summary>
        /// The inventory shows a chest that a reward gave in one tab (its row opens the chest screen), and a corporate
        /// chest of a rank stays shut for a user outside a corporation.
        /// </summary>
        [Fact]
        public void AClaimedChestHasItsInventoryTabAndACorporateChestOpensOnlyInACorporation()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var items = new ItemInfo[] { new NormalItemInfo { Id = "Metal_Pack", Count = 3 } };
            // Two chests in one reward: a Silver league chest and a rank-3 corporate chest, both
            // holding 3 Metal_Pack.
            user.Inventory.GiveReward("league", new ItemInfo[]
            {
                new CustomChestItemInfo { Id = "Chest_Silver", TypeId = "CustomChest", Count = 1, League = "Silver", Items = items },
                new CustomChestItemInfo { Id = "Chest_Corporate", TypeId = "CustomChest", Count = 1, League = "Bronze", Rank = 3, IsCorporate = true, Items = items },
            });
            var reward = user.Inventory.Rewards.Single().Id;
            Assert.True(user.Run(new ApplyRewardItemCmd { RewardId = reward, ItemId = "Chest_Silver" }).Success);
            Assert.True(user.Run(new ApplyRewardItemCmd { RewardId = reward, ItemId = "Chest_Corporate" }).Success);

            // The item type of the claimed Silver chest, as its item params give it.
            var type = ((CustomChestItem)user.Inventory.FindItem("Chest_Silver")).GetItemParams().Type;
            // Tries every category tab under the Inventory header and keeps those whose item types
            // include the chest's type.
            var tabs = Enum.GetValues<ShopScreenViewParams.CategoryTab>()
                .Where(tab => new ShopScreenViewParams(ShopScreenViewParams.HeaderTab.Inventory, tab, null).ItemTypes.Contains(type));
            // Exactly one tab, Battle, shows the chest.
            Assert.Equal(new[] { ShopScreenViewParams.CategoryTab.Battle }, tabs);

            // The test user belongs to no corporation, so the corporate chest is refused with
            // Chest_NotInCorporation.
            Assert.Equal(ErrorCode.Chest_NotInCorporation, user.Run(new ApplyItemCmd { Id = "Chest_Corporate" }).ErrorCode);
            // Nothing was opened: the Silver chest was only claimed, and the corporate chest was
            // refused.
            Assert.Equal(0, user.Inventory.GetItemCount("Metal_Pack"));
        }

        /// <summary>
        /// A resource pack that the user no longer holds and the shop does not sell in its size (InventoryHelper.UseItem
        /// from the resources screen) reports a failed use.
        /// </summary>
        [Fact]
        public void UsingAResourcePackNeitherHeldNorSoldInItsSizeFails()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            try
            {
                typeof(GameClientController).GetProperty("User").SetValue(GameClient.Instance, TestGame.CreateUser(timelines));
                var results = new List<bool>();

                // The user holds no Metal_Gift; results.Add records each outcome the helper
                // reports through its callback.
                InventoryHelper.UseItem(new ItemParams { Id = "Metal_Gift", Type = ItemParams.ItemType.Resource, Resources = new SA.Shared.Logic.Storable.UserLogic.Resources { Metal = 777 } }, results.Add);

                // Exactly one outcome is reported, and it is a failure.
                Assert.Equal(new[] { false }, results);
            }
            finally
            {
                GameClient.Instance = null;
            }
        }

        /// <summary>
        /// A chest that the inventory does not hold (InventoryHelper.GetChest gives null) cannot be opened, and with
        /// the dialog asked for, the dialog is shown (the test stops at its show event: it has no dialog prefabs).
        /// </summary>
        [Fact]
        public void AnAbsentChestCannotBeOpenedAndItsDialogIsShown()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            // The dialog manager hangs off MainApplication, so the application is created and
            // given a dialog component on an object with a UIPanel.
            MainApplication.Create(null);
            var dialogs = new GameObject("dialogs");
            dialogs.AddComponent<UIPanel>();
            MainApplication.Instance.DialogManager = dialogs.AddComponent<QUATELORDialog>();
            // Throwing when the dialog is shown ends the test at that point, before any dialog
            // prefab is needed.
            MainApplication.Instance.DialogManager.DialogShowEvent += () => throw new OperationCanceledException("dialog shown");
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            try
            {
                typeof(GameClientController).GetProperty("User").SetValue(GameClient.Instance, TestGame.CreateUser(timelines));

                // The inventory holds no Chest_League, so GetChest gives null; asking CanOpenChest
                // to show its dialog reaches the show event, whose throw the assert expects.
                Assert.Throws<OperationCanceledException>(() => InventoryHelper.CanOpenChest(InventoryHelper.GetChest("Chest_League"), true));
            }
            finally
            {
                GameClient.Instance = null;
                // Removes the application object created for this test.
                UnityEngine.Object.DestroyImmediate(MainApplication.Instance.gameObject);
            }
        }

        [Fact]
        public void AnEventPlaceRewardKeepsItsPlaceAndEventThroughSaveAndLoad()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            // A reward whose place is 3 and whose event id is 42, as the asserts below read them
            // back.
            user.Inventory.Rewards.Add(new EventPlaceCustomReward(1, "Event_Place", new ItemInfo[0], DateTime.UtcNow, 3, 42));
            var info = new UserInfo();
            // Writes the inventory, rewards included, into a new UserInfo.
            user.Inventory.ToInfo(info);

            var saved = Assert.IsType<EventPlaceCustomRewardInfo>(Assert.Single(info.InventoryModule.Rewards));
            Assert.Equal(3, saved.Place);
            Assert.Equal(42, saved.EventId);
            // A new InventoryModule built from that info reads the reward back with the same place
            // and event.
            var loaded = Assert.IsType<EventPlaceCustomReward>(Assert.Single(new InventoryModule(user, info).Rewards));
            Assert.Equal(3, loaded.Place);
            Assert.Equal(42, loaded.EventId);
        }

        [Fact]
        public void ABoughtItemIsAnnouncedUntilItsNoticeIsAcknowledged()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            // Sixty premium is enough for the 2 shields bought below.
            user.PremiumModule.AddForFree(60);
            Assert.True(user.Run(new BuyItemCmd { Id = "Shield_Bought", Count = 2 }).Success);

            // The purchase leaves exactly one visual event, naming the item and the count bought.
            var notice = Assert.IsType<ItemAcquiredVisualEvent>(user.VisualEvents.Events.Single());
            Assert.Equal("Shield_Bought", notice.ItemId);
            Assert.Equal(2, notice.Count);

            // Removing the event by its id acknowledges it, and no announcement is left.
            Assert.True(user.Run(new RemoveVisualEventsCmd { Ids = new[] { notice.EventId } }).Success);
            Assert.Empty(user.VisualEvents.Events);
        }

        [Fact]
        public void AShopItemDearerThanThePremiumHeldIsRefusedAndNothingIsTaken()
        {
            TestGame.CreateParams();
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            user.PremiumModule.AddForFree(60);

            // Three shields cost more than the 60 premium held, while two were bought with the
            // same balance in the test above.
            Assert.Equal(ErrorCode.Premium_NotEnough, user.Run(new BuyItemCmd { Id = "Shield_Bought", Count = 3 }).ErrorCode);

            // A refused purchase takes no premium and gives no item.
            Assert.Equal(60u, user.PremiumModule.Total);
            Assert.Equal(0, user.Inventory.GetItemCount("Shield_Bought"));
        }

        [Fact]
        public void AnUnpaidStorePurchaseReachesTheBuyerAsAFailedPromoPurchase()
        {
            // The object is not kept, so only what its construction sets up matters here: a promo
            // whose item id is Promo_Starter.
            new PromoParams
            {
                Promos = new Dictionary<string, PromoParam> { ["Promo_Starter"] = new PromoParam { PromoItemId = "Promo_Starter" } },
            };
            // Init with null, then one engine step, lets the purchaser's setup run before the
            // purchase.
            var purchaser = new UnityPurchaser();
            purchaser.Init(null);
            EngineLoop.Step();
            var codes = new List<ErrorCode>();

            // The result reaches codes through the callback; the engine step after the purchase
            // lets it arrive.
            purchaser.BuyItem("Promo_Starter", codes.Add);
            EngineLoop.Step();

            // Exactly one result arrives: PromoPurchaseFailed.
            Assert.Equal(new[] { ErrorCode.PromoPurchaseFailed }, codes);
        }
    }
}
