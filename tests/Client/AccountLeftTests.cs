using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Transferable.Notices;
using Tests.Shared;
using UI.NScreens.NShopScreen;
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
    }
}
