using System.Reflection;
using System.Threading;
using QUATELOR.Localization;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Transferable.Notices;
using Tests.Shared;
using UI.NScreens.NShopScreen;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    [Collection("Shared logic")]
    public class AccountLeftTests
    {
        /// <summary>
        /// A nickname change item is listed in the inventory (its Battle tab, where its row opens the change-name
        /// screen), and each change paid with it spends one through the nickname token notice, which the client and
        /// the server apply alike; with none left, nothing more is spent.
        /// </summary>
        [Fact]
        public void ANicknameTokenIsListedAndEachChangeSpendsOne()
        {
            var gameParams = TestGame.CreateParams();
            gameParams.Items["NicknameToken"] = new ItemParams { Id = "NicknameToken", Type = ItemParams.ItemType.NicknameChange };
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            user.Inventory.AddItem(ItemParams.UniqueItem.NicknameToken, 2);

            var battleTab = new ShopScreenViewParams(ShopScreenViewParams.HeaderTab.Inventory, ShopScreenViewParams.CategoryTab.Battle, null);
            Assert.Contains(ItemParams.ItemType.NicknameChange, battleTab.ItemTypes);

            var handler = new UsernameNoticeHandler(user);
            handler.Apply(new ApplyNicknameTokenNotice());
            Assert.Equal(1, user.Inventory.GetItemCount(ItemParams.UniqueItem.NicknameToken));
            handler.Apply(new ApplyNicknameTokenNotice());
            handler.Apply(new ApplyNicknameTokenNotice());
            Assert.Equal(0, user.Inventory.GetItemCount(ItemParams.UniqueItem.NicknameToken));
        }

        /// <summary>
        /// The merge news popup's screen is kept between openings (DestroyOnClose false) and types its message anew
        /// each time it is activated: opened again (the base's news button), it types the whole message again and
        /// then shows its close button again.
        /// </summary>
        [Fact]
        public void TheMergePopupOpenedAgainTypesItsMessageAndShowsItsCloseButtonAgain()
        {
            var controller = new GameObject("viewStateController").AddComponent<MergeServerPopUpScreenViewStateController>();
            var close = new GameObject("buttonClose").AddComponent<UIButton>();
            var label = new GameObject("labelDiscription").AddComponent<UILabel>();
            void Set(string field, object value) => typeof(MergeServerPopUpScreenViewStateController)
                .GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, value);
            Set("_buttonsClose", close);
            Set("_labelDiscription", label);
            Set("_lettersPerSecond", 100);
            Set("_maxPauseBetweenWords", 1);

            for (var opening = 0; opening < 2; opening++)
            {
                controller.SetupRuningText();
                Assert.False(close.gameObject.activeSelf);
                Assert.True(EngineLoop.RunUntil(() =>
                {
                    Thread.Sleep(5);
                    return close.gameObject.activeSelf;
                }, 10f));
                Assert.Equal(NLocaleSystem.GetString("popup_realm_merge_message"), label.text);
            }

            Object.Destroy(controller.gameObject);
            Object.Destroy(close.gameObject);
            Object.Destroy(label.gameObject);
            EngineLoop.Step();
        }
    }
}
