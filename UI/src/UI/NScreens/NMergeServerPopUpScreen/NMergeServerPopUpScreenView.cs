/*
 * Drives the merge popup. On init it picks which user info widget to fill, loads the background,
 * sets the corporation flag from the user's planet, and fills the reward row from the game's merge
 * reward list. On each activation it sets the model's mode from corporation membership. Through
 * ScreenModeChanged, that makes the state controller switch panels and fade in, and then the typed
 * message restarts. The close button marks the merge news as seen when the parameters carry a news
 * type, then goes back.
 */
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Screens;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Common.Resources;
using UnityEngine;

namespace UI.NScreens.NMergeServerPopUpScreen
{
    public class NMergeServerPopUpScreenView : ScreenViewBase<MergeServerPopUpScreenModel, SubwindowScreenParameters>
    {
        [SerializeField] private MergeServerPopUpScreenViewStateController _viewStateController;
        [SerializeField] private MergeServerStateUserCorporation _panelState;
        [SerializeField] private NWidgetUserInfo[] _userInfo;
        [SerializeField] private GalaxyEntityFlag _corpFlagWidget;
        [SerializeField] private UIButton _buttonMoveMy;

        [SerializeField] private UITexture spriteBackgroundGalaxy;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Index 1 is the widget for a user in a corporation, and index 0 is for a user without
            // one.
            _panelState.Setup(_userInfo[GameClient.Instance.User.Corporations.InCorporation? 1 : 0]);
            LoadSpriteBackgroundGalaxy();
            _corpFlagWidget.Setup(GameClient.Instance.UserGalaxy.GetEntity(GameClient.Instance.User.Planets.Planet.Id));
            
            var list = new System.Collections.Generic.List<UI.NScreens.LeagueRewardSubScreen.Model.LeagueRewardInfo>();
            // Each configured merge reward is wrapped as a league item reward so the shared reward
            // items can show it.
            foreach(var item in SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.MergeReward)
                list.Add(new UI.NScreens.LeagueRewardSubScreen.Model.LeagueItemRewardInfo(item));
            
            _panelState.SetupReawarPanel(list);
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            if (GameClient.Instance.User.Corporations.InCorporation)
            {
                ViewModel.SwitchMode(MergeUserMode.Corporate);
            }
            else
            {
                ViewModel.SwitchMode(MergeUserMode.Single);
            }
            // Restarting the text also hides the close button until the message is fully shown.
            _viewStateController.SetupRuningText();
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            _buttonMoveMy.onClick.AddIfNotPresent(OnCloseButtonClick);
            ViewModel.ScreenModeChanged += OnScreenModeChanged;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            _buttonMoveMy.onClick.RemoveIfPresent(OnCloseButtonClick);
            ViewModel.ScreenModeChanged -= OnScreenModeChanged;
        }

        private void OnScreenModeChanged()
        {
            _viewStateController.SwitchMode(ViewModel.CurrentMode);

        }
        private void LoadSpriteBackgroundGalaxy()
        {
            if (spriteBackgroundGalaxy!=null && SA.Resources.ResourceStorage.Instance != null)
            {
                ResourcesAwaiter.Instance.GetResource<Texture>("art_background_realm_merge", (eventArt) =>
                {
                    // Checked again inside the callback because the texture arrives later, when
                    // the field may no longer be set.
                    if (eventArt != null && eventArt.Asset != null && spriteBackgroundGalaxy != null)
                    {
                        spriteBackgroundGalaxy.mainTexture = eventArt.Asset;
                    }
                }, gameObject);
            }
        }

        private void OnCloseButtonClick()
        {
            var viewParams = ViewParams as MergeServerPopUpSubwindowScreenParameters;
            if(viewParams != null)
            {
                // The news type enum is sent as a byte. The result callback only logs on success.
                var cmd = new MarkMergeNewsAsSeenCmd{Type = (byte)viewParams.newsType};
                GameClient.Instance.Commander.EnqueueCommand(cmd, SA.Shared.Client.Commands.CommandFailBehaviour.RollbackAndNotify, (cmdResult) => {
                    if(cmdResult.Success)
                        UnityEngine.Debug.LogWarning(string.Format("send MarkMergeNewsAsSeenCmd(Type={0})=>Success={1}", viewParams.newsType, cmdResult.Success));
                });
            }
            // Navigation back happens right away, without waiting for the command result. It also
            // happens when the parameters carry no news type.
            QUATELORSystem.Instance.Back();
        }
    }
}
