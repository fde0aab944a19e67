/*
 * A single league card on the league system screen. It is activated with LeagueSystemItemParams,
 * fills its league info widget, and can mark itself as the viewer's league. Show displays the card
 * and sets up the chest render texture. If the object is inactive, that setup waits for OnEnable
 * through the _showOnEnable flag. Button handlers raise LeagueSelected or open the reward screen,
 * SetScrollOffset forwards parallax to the chest texture, and Dispose releases the texture and the
 * info widget.
 */
using Client.Helpers;
using Core;
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueScreen;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.LeagueScreen.Widgets;
using UnityEngine;

namespace UI.NScreens.LeaguesSystemScreen
{
    public class LeagueSystemItem : ViewBase<LeagueSystemItemViewModel, LeagueSystemItemParams>
    {
        [SerializeField] 
        private LeagueInfoWidget _infoWidget = null;
        [SerializeField] 
        private LeagueEntityIconWidget _entityIcon = null;

        [SerializeField]
        private GameObject _rewardContent = null;
        [SerializeField]
        private GameObject _receivedContent = null;

        [SerializeField]
        private UISprite _headerStripes = null;

        [SerializeField]
        private LeagueChestTexture _chestTexture = null;

        [SerializeField]
        private UIButton _showGetRewardButton = null;
        [SerializeField]
        private UIButton _showNewLeagueButton = null;

        public event System.Action<LeagueType, LeagueLevel> LeagueSelected = (type, level) => { };

        private bool _showOnEnable;

        public void Setup(LeagueSystemItemParams itemParams)
        {
            if (!IsInitialized)
            {
                Initialize();
            }

            // Deactivating first lets Setup reuse an item that is already active with new params.
            if (IsActive)
            {
                Deactivate(false);
            }
            
            Activate(itemParams, false);
            
            // The item starts as not the viewer's league. SetMyLeague sets up the info widget
            // again when that changes.
            _infoWidget.Setup(ViewModel.LeaguesParams, ViewParams.LeagueType, ViewParams.RenderPool, false);
        }

        public void SetMyLeague(bool isMyLeague)
        {
            // The icon and header stripes appear only on the viewer's own league.
            _entityIcon.gameObject.SetActive(isMyLeague);
            _headerStripes.gameObject.SetActive(isMyLeague);

            if (isMyLeague)
            {
                _entityIcon.Setup(ViewParams.LeagueType);
                // The stripes take the text color defined for this league level.
                _headerStripes.color = LeagueSettings.Colors.Text[ViewParams.CurrentLevel];
            }

            _infoWidget.Setup(ViewModel.LeaguesParams, ViewParams.LeagueType, ViewParams.RenderPool, isMyLeague);
        }

        public void Show()
        {
            _infoWidget.Show();
            // The received marker reflects the HasReward query at the time Show is called.
            _receivedContent.SetActive(ViewModel.HasReward);

            // The render texture is set up only while the item is active in the hierarchy.
            // Otherwise OnEnable does it later.
            if (gameObject.activeInHierarchy)
            {
                SetupRenderTexture(); 
            }
            else
            {
                _showOnEnable = true;
            }
        }

        /// <summary>
        /// Raises the item's type and level so the listener can open that league's details.
        /// </summary>
        public void ShowLeagueDetails()
        {
            LeagueSelected.Invoke(ViewParams.LeagueType, ViewParams.CurrentLevel);
        }
        
        public void ShowRewardSubscreen()
        {
            // The LeagueReward screen opens only when HasReward is false. When it is true this
            // does nothing.
            if (!ViewModel.HasReward)
            {
                var chestInfo = LeagueHelper.GetLeagueChestInfo(ViewParams.LeagueType, ViewParams.CurrentLevel);
                // The chest for this type and level is converted to an inventory chest item so the
                // reward screen can display it.
                var chestModel = InventoryHelper.ConvertToChestItem(chestInfo);
                QUATELORSystem.Instance.ShowScreen(ScreenType.LeagueReward, new LeagueRewardSubScreenParameters(chestModel));
            }
        }
        
        public void SetScrollOffset(float normalizedOffset)
        {
            _chestTexture.SetScrollOffset(normalizedOffset);
        }

        /// <summary>
        /// The chest texture is released before the info widget is deactivated.
        /// </summary>
        public void Dispose()
        {
            _chestTexture.Dispose();
            _infoWidget.Deactivate(false);
        }

        private void SetupRenderTexture()
        {
            _chestTexture.Setup(ViewParams.CurrentLevel, ViewParams.RenderPool, true);
        }
        
        private void ShowGetRewardSubscreen()
        {
            var chestInfo = LeagueHelper.GetLeagueChestInfo(ViewParams.LeagueType, ViewParams.CurrentLevel);
            var chestModel = InventoryHelper.ConvertToChestItem(chestInfo);
            QUATELORSystem.Instance.ShowScreen(ScreenType.LeagueGetReward, new LeagueRewardSubScreenParameters(chestModel));
        }
        
        private void ShowNewLeaguePopup()
        {
            LeagueLevel? previousLevel = null;
            var nextLevel = 0;
            if (ViewParams.LeagueType == LeagueType.Players)
            {
                nextLevel = (int) ViewParams.CurrentLevel - 1;
            }
            if (nextLevel > 0)
            {
                previousLevel = (LeagueLevel) nextLevel;
            }
            MainApplication.Instance.UIPopupSystem.CreateLeagueChangePopup(ViewParams.LeagueType, previousLevel, ViewParams.CurrentLevel);
        }
        
        private void OnEnable()
        {
            // The flag is cleared before setup, so a pending render texture setup runs only once,
            // on the first enable after Show.
            if (_showOnEnable)
            {
                _showOnEnable = false;
                SetupRenderTexture();
            }
        }
    }
}
