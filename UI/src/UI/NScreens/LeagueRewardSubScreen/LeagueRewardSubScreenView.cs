/*
 * Shows a chest's rewards for one league level with no opening animations. On activation it colors
 * the background and mark glow from LeagueSettings by league level, sets up the header, textures
 * and reward list, and deploys the items at once. It then shifts the content down by the list's
 * vertical offset. On deactivation both textures are disposed, so every activation sets them up
 * again.
 */
using Client.Helpers;
using Core;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters;
using UI.NScreens.LeagueRewardScreen;
using UI.NScreens.LeagueScreen;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueRewardSubScreen
{
    /// <summary>
    /// Read-only view of a chest's rewards, shown without opening animations.
    /// </summary>
    public class LeagueRewardSubScreenView : ScreenViewBase<LeagueRewardSubScreenViewModel, LeagueRewardSubScreenParameters>
    {
        [SerializeField]
        private Widgets.LeagueRewardHeader _header;

        [SerializeField]
        private LeagueRewardList _rewardList;

        [SerializeField]
        private LeagueMarkTexture _markTexture;

        [SerializeField]
        private LeagueChestTexture _chestTexture;

        [SerializeField]
        private SubScreenBackground _background;

        [SerializeField]
        private UISprite _markGlow;

        [SerializeField]
        private Transform _content;

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);

            SetupStaticWidgets();

            // The chest counts as opened when it can no longer be opened.
            bool isOpened = !InventoryHelper.CanOpenChest(ViewModel.ChestItem);
            // The rank is shown only for corporate league chests.
            bool isRank = ViewModel.ChestType == InventoryHelper.ChestType.League && ViewModel.ChestItem.IsCorporate;
            // Stays 0 for non-rank chests and is still passed to the header in that case.
            int displayRank = 0;
            if (isRank)
            {
                // The chest's required rank is converted to the rank shown to the player.
                int requiredRank = LeagueHelper.GetRequiredChestRank(ViewModel.ChestItem);
                displayRank = LeagueHelper.GetDisplayRank(requiredRank);
            }

            // This second header setup replaces the one from SetupStaticWidgets, now with rank
            // details.
            _header.Setup(ViewModel.ChestItem, isRank && isOpened, displayRank);
            _markTexture.Setup(ViewModel.LeagueLevel, null);
            _chestTexture.Setup(ViewModel.LeagueLevel, null);
            // True is the same flag the get-reward view passes when coming back from a sub-screen;
            // the items are then deployed straight away instead of after an opening animation.
            _rewardList.Setup(ViewModel.ChestItem, true);
            _rewardList.DeployItems();

            // The content moves down by the list's vertical offset.
            _content.localPosition = Vector3.down * _rewardList.GetVerticalOffset();
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);

            // Disposing here pairs with the Setup calls on activation, so a screen shown again
            // gets fresh textures.
            _markTexture.Dispose();
            _chestTexture.Dispose();
        }

        private void SetupStaticWidgets()
        {
            SetupBackground(ViewModel.LeagueLevel);
            _header.Setup(ViewModel.ChestItem, false);
            _chestTexture.Setup(ViewModel.LeagueLevel, null);
            _markTexture.Setup(ViewModel.LeagueLevel, null);
            // The mark glow is hidden for the Blue league.
            _markGlow.cachedGameObject.SetActive(ViewModel.LeagueLevel != LeagueScreen.Model.LeagueLevel.Blue);

            // The glow takes the same gradient color that tops the background.
            Color color = LeagueSettings.Colors.BackgroundGradient[ViewModel.LeagueLevel];

            QUATELORHelper.SetWidgetColor(_markGlow, color, true);
        }

        private void SetupBackground(LeagueLevel leagueLevel)
        {
            // The grid uses the league's text color and the top gradient its background color,
            // both looked up by league level.
            Color gridColor = LeagueSettings.Colors.Text[leagueLevel];
            Color gradientColor = LeagueSettings.Colors.BackgroundGradient[leagueLevel];

            _background.SetGridColor(gridColor);
            _background.SetTopGradientColor(gradientColor);
        }
    }
}
