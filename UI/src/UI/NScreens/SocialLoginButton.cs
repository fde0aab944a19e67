/*
 * Drives a button that logs the player in to or out of one social network, chosen by
 * authentication type. It also tints the button's backgrounds and switches its label to match the
 * login state. Setup looks the network up and hides the button when the network is missing or not
 * initialised. Start hooks the click, which dispatches on the network's own type to a handler per
 * network. Most flows end in a dialog whose OK handler reloads the application through the
 * preloader, in some cases logging out first.
 */
using System.Collections.Generic;
using Client.Helpers;
using SA.Common.Versioning;
using UI;
using UI.NDialogs.DialogMessage;
using QUATELOR.Common.Helpers;
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using UnityEngine;
using Client.Wrappers.Tutorial;
using Core.SocialNetworks;
using Core.Statistics;
using Core.Utilities.Extensions;

namespace UI.NScreens
{
    public class SocialLoginButton : MonoBehaviour
    {
        [SerializeField] private UIButton _button;
        [SerializeField] private AnimatedLocaleIdSwitch _buttonLocale;
        /// <summary>
        /// Backgrounds use _loginColor while logged out, when the button offers a login, and
        /// _logoutColor while logged in.
        /// </summary>
        [SerializeField] private Color _loginColor;
        [SerializeField] private Color _logoutColor;
        [SerializeField] private List<UISprite> _backgroundSprites;

        /// <summary>
        /// Prefix used, case-insensitively, to tell whether the stored avatar URL is hosted by
        /// Facebook, so that only such an avatar is reset on Facebook logout.
        /// </summary>
        private const string FacebookUrlPattern = "https://graph.facebook.com";

        private AuthenticationType _type;
        private ISocialNetwork _network;

        #region Public methods

        /// <summary>
        /// Must run before clicks matter: until then _network is null and OnLoginButtonClick
        /// returns at once. The login status is applied even when the button ends up hidden.
        /// </summary>
        public void Setup(AuthenticationType type)
        {
            _type = type;
            _network = Core.MainApplication.Instance.MainSocialNetworks.GetNetwork(_type);
            bool isActive = _network != null && _network.Inited;
            gameObject.SetActive(isActive);
            SetLoginStatus();
        }

        #endregion

        #region Private methods

        private void SetLoginStatus()
        {
            // The null and Inited checks are repeated because this also runs for hidden buttons
            // whose network is missing.
            bool isLoggedIn = _network != null && _network.Inited && _network.LoggedIn;
            Color backColor = isLoggedIn ? _logoutColor : _loginColor;
            _backgroundSprites.ForEach(s => s.SetWidgetColor(backColor, true));
            // Entry 0 of the locale switch is shown when logged in and entry 1 when logged out, so
            // the switch's entries must be ordered to match.
            _buttonLocale.CurrentLocaleIndex = isLoggedIn ? 0 : 1;
        }

        private void OnLoginButtonClick()
        {
            if (_network == null)
                return;

            // Dispatches on the network's own Type, not on _type; any other type does nothing.
            switch (_network.Type)
            {
                case AuthenticationType.FB:
                    FacebookClickHandler();
                    break;

                case AuthenticationType.GC:
                    GameCenterClickHandler();
                    break;

                case AuthenticationType.GP:
                    GooglePlayClickHandler();
                    break;
            }
        }

        /// <summary>
        /// The result is ignored, so success and failure both lead to the reload prompt.
        /// </summary>
        private void OnAuthenticateCompleted(bool result)
        {
            SettingsHelper.ShowReloadYesDialog(ReloadDialogHandler, "n_continue");
        }

        /// <summary>
        /// Facebook toggles. Logout happens at once and is then reported in a dialog, while login
        /// is asynchronous and reported in OnFacebookAuthenticate. The statistics flag is true for
        /// a login attempt and false for a logout.
        /// </summary>
        private void FacebookClickHandler()
        {
            if (_network.LoggedIn)
            {
                _network.Logout();
                OnFacebookLogoutHandler();
                StatisticsHelper.SendUiAction(AuthenticationType.FB, false);
            }
            else
            {
                _network.ManualAuthenticate(OnFacebookAuthenticate);
                StatisticsHelper.SendUiAction(AuthenticationType.FB, true);
            }
        }

        /// <summary>
        /// Logout is deferred until the player confirms the reload dialog, whose handler logs out
        /// and then reloads. No statistics are sent for Google Play.
        /// </summary>
        private void GooglePlayClickHandler()
        {
            if (_network.LoggedIn)
                SettingsHelper.ShowReloadYesDialog(ReloadDialogWithLogoutHandler, "n_continue");
            else
                _network.ManualAuthenticate(OnAuthenticateCompleted);
        }

        /// <summary>
        /// Game Center can only be logged in from here; a click while logged in is ignored.
        /// </summary>
        private void GameCenterClickHandler()
        {
            if (!_network.LoggedIn)
            {
                _network.AutoAuthenticate(OnAuthenticateCompleted);
                StatisticsHelper.SendUiAction(AuthenticationType.GC, true);
            }
        }

        private void OnFacebookLogoutHandler()
        {
            string avatar = Core.MainApplication.Instance.Preferences.AvatarUrl;
            // Avatars from other sources are kept; only a Facebook-hosted one is reset.
            if (avatar.StartsWith(FacebookUrlPattern, System.StringComparison.OrdinalIgnoreCase))
                SocialNetworksHelper.SetAvatar(AuthenticationType.None);

            Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, new MessageDialogParameters(NLocaleSystem.GetString("messagedialog_playersettings_fbdisconnected_title"),
                NLocaleSystem.GetString("messagedialog_playersettings_fbdisconnected_message"), NLocaleSystem.GetString("common_okbtn")), DialogOkHandler);
        }

        /// <summary>
        /// On success the avatar switches to Facebook's and the dialog's OK reloads. On failure the
        /// error dialog gets no handler, so nothing reloads.
        /// </summary>
        private void OnFacebookAuthenticate(bool success)
        {
            Debug.LogWarning("OnFacebookAuthenticate " + success);
            if (success)
            {
                SocialNetworksHelper.SetAvatar(AuthenticationType.FB);
                Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, new MessageDialogParameters(NLocaleSystem.GetString("MessageDialog_PlayerSettings_FBConnectionSuccess_Title"),
                    NLocaleSystem.GetString("MessageDialog_PlayerSettings_FBConnectionSuccess_Message"), NLocaleSystem.GetString("common_okbtn")), DialogOkHandler);
            }
            else
            {
                Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Error, new UI.NDialogs.DialogError.ErrorDialogParameters(NLocaleSystem.GetString("MessageDialog_PlayerSettings_FBConnectionError_Title"),
                    NLocaleSystem.GetString("MessageDialog_PlayerSettings_FBConnectionError_Message"), NLocaleSystem.GetString("common_okbtn")));
            }
        }

        /// <summary>
        /// Same steps as ReloadDialogHandler: in tutorial mode the network is logged out before the
        /// reload.
        /// </summary>
        private void DialogOkHandler(INUIDialogResult result)
        {
            if (TutorialHelper.IsInTutorialMode)
                _network.Logout();

            Core.MainApplication.Instance.PreloaderManager.Reload(0f);
        }

        private void ReloadDialogHandler(INUIDialogResult result)
        {
            if (TutorialHelper.IsInTutorialMode)
                _network.Logout();

            Core.MainApplication.Instance.PreloaderManager.Reload(0f);
        }

        /// <summary>
        /// Used only for Google Play logout, so the logout here is unconditional.
        /// </summary>
        private void ReloadDialogWithLogoutHandler(INUIDialogResult result)
        {
            _network.Logout();
            Core.MainApplication.Instance.PreloaderManager.Reload(0f);
        }

        #endregion

        private void Start()
        {
            // AddIfNotPresent keeps the handler from being registered twice on the same button.
            _button.onClick.AddIfNotPresent(OnLoginButtonClick);
        }
    }
}
