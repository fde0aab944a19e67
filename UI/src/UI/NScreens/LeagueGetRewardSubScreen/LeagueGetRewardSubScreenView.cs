/*
 * Runs the chest-opening reward subscreen. Activation colours the static widgets by league level,
 * fills the reward list and starts the chest animation. Opening the chest triggers the details
 * animation. OnShowDetailsCompleted deploys the list items, and deployment reveals the get-reward
 * button. GetReward applies the chest item and collects the list, and collection leads back out.
 * Info popups are blocked from GetReward until collection ends or the view deactivates. A skip
 * button jumps every animation to its end state once per activation.
 */
using Client.Helpers;
using Core;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using QUATELOR.Popups;
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueScreen;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueGetRewardSubScreen
{
    public class LeagueGetRewardSubScreenView : ScreenViewBase<LeagueRewardSubScreenViewModel, LeagueRewardSubScreenParameters>
    {
        [SerializeField]
        private UIButton _buttonClose;

        [SerializeField]
        private UIButton _buttonSkipAnimation;

        [SerializeField]
        private UI.NScreens.LeagueRewardSubScreen.Widgets.LeagueRewardHeader _header;

        [SerializeField]
        private LeagueRewardScreen.LeagueRewardList _rewardList;

        [SerializeField]
        private LeagueChestTexture _chestTexture;

        [SerializeField]
        private LeagueMarkTexture _markTexture;

        [SerializeField]
        private UISprite _markGlow;

        [SerializeField]
        private SubScreenBackground _background;

        [SerializeField]
        private RewardChestDecor _decor;

        [SerializeField]
        private GameObject _buttonGetReward;

        [SerializeField]
        private LeagueGetRewardsVisualStateController _visualController;

        /// <summary>
        /// The two popup flags are combined, so both blue and green info notifications are
        /// suppressed during collection.
        /// </summary>
        private const UIPopupSystem.PopupNotificationType BlockedTypesOnCollect = UIPopupSystem.PopupNotificationType.InfoBlue | UIPopupSystem.PopupNotificationType.InfoGreen;

        /// <summary>
        /// Cached so the click handler is added to the skip button only once, even if the view is
        /// activated many times.
        /// </summary>
        private EventDelegate _skipAnimationDelegate;

        /// <summary>
        /// Reset on every activation, so a skip can happen once per showing of the screen.
        /// </summary>
        private bool _animationSkipped;

        /// <summary>
        /// Hides its own button first, so a second press cannot start a second collection.
        /// </summary>
        public void GetReward()
        {
            _buttonGetReward.SetActive(false);

            //block info popups while collecting
            MainApplication.Instance.UIPopupSystem.BlockedTypes = BlockedTypesOnCollect;

            // May be null. In that case there is no item to apply and collection goes ahead as if
            // applying had succeeded.
            var itemParams = ViewModel.ChestParams;

            if (itemParams != null)
            {
                // OnApplyReward receives the result. True collects the list; false leaves straight
                // away.
                InventoryHelper.ApplyItem(itemParams, OnApplyReward);
            }
            else
            {
                OnApplyReward(true);
            }
        }

        /// <summary>
        /// Deploys the reward list once the details have been shown. Deployment raises
        /// ItemsDeployed, which fades in the get-reward button.
        /// </summary>
        public void OnShowDetailsCompleted()
        {
            _rewardList.DeployItems();
        }

        /// <summary>
        /// Subscriptions made here are removed in OnDeactivated, so each activation adds exactly
        /// one handler per event.
        /// </summary>
        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);

            _buttonClose.gameObject.SetActive(false);

            SetupStaticWidgets();

            // When returning from a subscreen, the chest is already open. Every animation is
            // placed at its end and the get-reward button appears instantly.
            var isBack = ViewParams.ShowType == QUATELORScreen.ShowType.BackFromSubscreen;
            _rewardList.Setup(ViewModel.ChestItem, isBack);
            _rewardList.ItemsCollected += OnItemsCollected;
            _rewardList.ItemsDeployed += OnItemsDeployed;

            _visualController.PlayOpenChest(isBack);

            if (isBack)
            {
                _visualController.PlayShowDetails(true);
                _visualController.ShowGetRewardButton(true);
                _chestTexture.OpenChest(true);
            }
            else
            {
                // On a first showing, the chest opens animated. Its ChestOpened event then starts
                // the details animation.
                _chestTexture.OpenChest();
                _chestTexture.ChestOpened += OnChestOpened;
            }

            // The skip handler is added only on the first activation, because onClick would
            // otherwise collect duplicate delegates.
            if (_skipAnimationDelegate == null)
            {
                _skipAnimationDelegate = new EventDelegate(OnSkipAnimationHandler);
                _buttonSkipAnimation.onClick.Add(_skipAnimationDelegate);
            }

            _animationSkipped = false;
        }

        /// <summary>
        /// The textures are disposed here, and SetupStaticWidgets sets them up again on the next
        /// activation.
        /// </summary>
        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);

            _chestTexture.ChestOpened -= OnChestOpened;
            _rewardList.ItemsCollected -= OnItemsCollected;
            _rewardList.ItemsDeployed -= OnItemsDeployed;
            _chestTexture.Dispose();
            _markTexture.Dispose();

            // Clears the popup block in case the screen closes before collection finishes.
            MainApplication.Instance.UIPopupSystem.BlockedTypes = UIPopupSystem.PopupNotificationType.None;
        }

        /// <summary>
        /// Repeated clicks do nothing after the first.
        /// </summary>
        private void OnSkipAnimationHandler()
        {
            if (_animationSkipped)
            {
                return;
            }

            _animationSkipped = true;

            // Unsubscribed before the chest is forced open, so OnChestOpened cannot restart the
            // details animation after the skip.
            _chestTexture.ChestOpened -= OnChestOpened;
            _rewardList.SkipAnimations();
            _visualController.SkipAnimations();
            _chestTexture.OpenChest(true);
        }

        /// <summary>
        /// Every colour and texture here depends only on the view model's league level.
        /// </summary>
        private void SetupStaticWidgets()
        {
            SetupBackground(ViewModel.LeagueLevel);
            _header.Setup(ViewModel.ChestItem, false);
            _decor.Setup(ViewModel.LeagueLevel);
            _chestTexture.Setup(ViewModel.LeagueLevel, null);
            _markTexture.Setup(ViewModel.LeagueLevel, null);
            // The mark glow is hidden for the Blue league and shown for every other level.
            _markGlow.cachedGameObject.SetActive(ViewModel.LeagueLevel != LeagueScreen.Model.LeagueLevel.Blue);

            Color color = LeagueSettings.Colors.BackgroundGradient[ViewModel.LeagueLevel];

            QUATELORHelper.SetWidgetColor(_markGlow, color, true);
        }

        /// <summary>
        /// This is the single exit path. It is reached after a successful collection and also after
        /// a failed apply.
        /// </summary>
        private void OnItemsCollected()
        {
            //unblock info popups
            MainApplication.Instance.UIPopupSystem.BlockedTypes = UIPopupSystem.PopupNotificationType.None;

            Back();
        }

        private void OnItemsDeployed()
        {
            _visualController.ShowGetRewardButton();
          
        }

        /// <summary>
        /// Failure skips collection but still unblocks popups and goes back, through
        /// OnItemsCollected.
        /// </summary>
        private void OnApplyReward(bool result)
        {
            if (result)
            {
                _rewardList.CollectItems();
            }
            else
            {
                OnItemsCollected();
            }
        }

        private void OnChestOpened()
        {
            _visualController.PlayShowDetails();
        }

        /// <summary>
        /// The grid takes the league's text colour and the top gradient takes its background
        /// gradient colour. Each alpha is replaced by SubScreenBackground's configured value.
        /// </summary>
        private void SetupBackground(LeagueScreen.Model.LeagueLevel leagueLevel)
        {
            Color gridColor = LeagueSettings.Colors.Text[leagueLevel];
            Color gradientColor = LeagueSettings.Colors.BackgroundGradient[leagueLevel];

            _background.SetGridColor(gridColor);
            _background.SetTopGradientColor(gradientColor);
        }
    }
}
