/*
 * Settings sub-screen that ties the music and sound sliders to the stored preferences and the
 * audio system, shows the user's avatar and rank, and offers a Facebook login or logout button.
 * ActivateContents copies the current preferences into the sliders and then subscribes to their
 * change events. ScreenHideStarted removes those subscriptions and the button handler, so the two
 * calls work as a pair on each show. A click on the Facebook button goes back, then either logs
 * out and shows a notice, or starts manual authentication and reports the result. The logout and
 * success dialogs reload through the preloader when closed. A separate handler can take an avatar
 * URL from the clipboard, send it through the commander and keep the result in player prefs.
 */
using System;
using Client.Helpers;
using Core;
using Core.SocialNetworks;
using Core.Utilities.Extensions;
using Core.Versioning;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using SA.Common.Versioning;
using UnityEngine;
using Dialogs = QUATELOR.Deprecated.Dialogs;
using DialogMessage = UI.NDialogs.DialogMessage;
using DialogError = UI.NDialogs.DialogError;

namespace UI.NSubScreens
{
    public class NPlayerSettingsSubScreen : QUATELORSubScreen
    {
        [SerializeField] protected NSliderButton MusicSliderButton;
        [SerializeField] protected NSliderButton SoundSliderButton;
        [SerializeField] protected NLocalizedButton FacebookButton;
        [SerializeField] protected NWidgetSocialAvatar WidgetUserAvatar;

        /// <summary>
        /// ActivateContents hides both of these buttons every time the screen is activated.
        /// </summary>
        [SerializeField] protected UIButton CheatButton;
        [SerializeField] protected UIButton SetAvatarButton;

        public override ScreenType ScreenType
        {
            get { return ScreenType.PlayerSettings; }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            // The sliders take their stored values before the handlers below are attached, so this
            // sync is not written back as a user change.
            MusicSliderButton.SliderState = MainApplication.Instance.Preferences.MusicEnabled;
            SoundSliderButton.SliderState = MainApplication.Instance.Preferences.SoundEnabled;

            MusicSliderButton.OnSliderStateChanged += OnMusicSliderStateChanged;
            SoundSliderButton.OnSliderStateChanged += OnSoundSliderStateChanged;

            // The button is shown only when the primary network is Facebook, it reports Inited,
            // and versioning enables Facebook login. For example, an initialised network with the
            // feature disabled keeps the button hidden.
            var isFbNetworkAvailable =
                MainApplication.Instance.MainVersioning.CheckIfAvailable(MainVersioning.Functionality.FacebookLogin);

            var fbNetwork = GetPrimaryFbNetwork();
            FacebookButton.gameObject.SetActive(fbNetwork != null && fbNetwork.Inited && isFbNetworkAvailable);
            // Paired with RemoveIfPresent in ScreenHideStarted.
            FacebookButton.onClick.AddIfNotPresent(FacebookConnectClickHandler);

            var gameClient = GameClient.Instance;
            var userModel = gameClient.User;
            // Loads the avatar from the user model's URL at 50 by 50.
            WidgetUserAvatar.SetTexture(userModel.AvatarUrl, 50, 50, false);

            // The label changes to the logout text only when a Facebook session is logged in.
            // Otherwise the button keeps the string it already has.
            if (fbNetwork != null && fbNetwork.LoggedIn)
            {
                FacebookButton.SetStringId(fbNetwork.LoggedIn
                    ? "playersettings_logoutfb"
                    : "playersettings_loginwithfb");
            }

            // The rank shown on the avatar is derived from the user's power.
            WidgetUserAvatar.SetRank(SocialNetworksHelper.GetRank(userModel.Power));
            SetAvatarButton.gameObject.SetActive(false);
            CheatButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Undoes each subscription made in ActivateContents, so the next activation attaches its
        /// handlers fresh.
        /// </summary>
        protected override void ScreenHideStarted()
        {
            base.ScreenHideStarted();

            MusicSliderButton.OnSliderStateChanged -= OnMusicSliderStateChanged;
            SoundSliderButton.OnSliderStateChanged -= OnSoundSliderStateChanged;

            FacebookButton.onClick.RemoveIfPresent(FacebookConnectClickHandler);
        }

        /// <summary>
        /// Runs on each slider change. The equality check skips a write when the slider already
        /// matches the stored value, so preferences and audio are touched only on a real toggle.
        /// </summary>
        private void OnMusicSliderStateChanged()
        {
            if (MainApplication.Instance.Preferences.MusicEnabled == MusicSliderButton.SliderState)
            {
                return;
            }

            // The preference is stored first, then the audio system applies the same value to
            // music.
            MainApplication.Instance.Preferences.MusicEnabled = MusicSliderButton.SliderState;
            MainApplication.Instance.AudioSystem.ChangeMusicSettings(MusicSliderButton.SliderState);
        }

        /// <summary>
        /// Same pattern as the music handler, but for effects through ChangeFXSettings.
        /// </summary>
        private void OnSoundSliderStateChanged()
        {
            if (MainApplication.Instance.Preferences.SoundEnabled == SoundSliderButton.SliderState)
            {
                return;
            }

            MainApplication.Instance.Preferences.SoundEnabled = SoundSliderButton.SliderState;
            MainApplication.Instance.AudioSystem.ChangeFXSettings(SoundSliderButton.SliderState);
        }

        /// <summary>
        /// Navigates back first, then re-reads the primary network at click time instead of reusing
        /// the one seen on activation.
        /// </summary>
        private void FacebookConnectClickHandler()
        {
            QUATELORSystem.Instance.Back();

            var fbNetwork = GetPrimaryFbNetwork();
            // A null result means the primary network is not Facebook. In that case the click only
            // navigates back.
            if (fbNetwork == null || fbNetwork.Type != AuthenticationType.FB)
                return;

            // When logged in, the handler logs out, shows the disconnect notice and goes back
            // again, without starting authentication.
            if (fbNetwork.LoggedIn)
            {
                fbNetwork.Logout();
                OnLogoutHandler();
                OnBackButtonPressed();
                return;
            }

            // Otherwise the outcome arrives later in OnManualAuthenticate as a success flag.
            fbNetwork.ManualAuthenticate(OnManualAuthenticate);
        }
        
        /// <summary>
        /// Takes an image URL from the system clipboard and asks the commander to set it as the
        /// avatar.
        /// </summary>
        private void SetAvatarFromClipboardClick()
        {
            QUATELORSystem.Instance.Back();
            
            var url = GUIUtility.systemCopyBuffer;

            Uri uri;
            // Only absolute URIs pass. Relative or malformed text returns silently.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return; // invalid url
            }
            if (!uri.LocalPath.EndsWith(".png") && !uri.LocalPath.EndsWith(".jpg"))
            {
                return;
            }

            var gameClient = GameClient.Instance;
            // Each link in the chain is checked, because the callback below writes to
            // gameClient.User.
            if (gameClient == null || 
                gameClient.Commander == null ||
                gameClient.User == null)
            {
                    return;
            }

            // The callback stores its avatarUrl value on the user model and in PlayerPrefs under
            // "avatarUrl". Local state changes only when the callback runs.
            gameClient.Commander.SetAvatarUrl(url, avatarUrl=>
            {
                gameClient.User.AvatarUrl = avatarUrl;
                PlayerPrefs.SetString("avatarUrl", avatarUrl);
                PlayerPrefs.Save();
            });
        }

        /// <summary>
        /// Returns the primary social network only if its type is FB, otherwise null. Callers treat
        /// null as having no Facebook network.
        /// </summary>
        private ISocialNetwork GetPrimaryFbNetwork()
        {
            var network = MainApplication.Instance.MainSocialNetworks.GetPrimaryNetwork();
            if (network != null && network.Type == AuthenticationType.FB)
            {
                return network;
            }

            return null;
        }

        /// <summary>
        /// Shows the disconnect notice. Closing it runs ConnectionSuccessDialog, which reloads.
        /// </summary>
        private void OnLogoutHandler()
        {
            MainApplication.Instance.DialogManager.Show(Dialogs.QUATELORDialogType.Message,
                new DialogMessage.MessageDialogParameters(
                    NLocaleSystem.GetString("messagedialog_playersettings_fbdisconnected_title"),
                    NLocaleSystem.GetString("messagedialog_playersettings_fbdisconnected_message"),
                    NLocaleSystem.GetString("common_okbtn")), ConnectionSuccessDialog);
        }

        /// <summary>
        /// Success shows a message whose close triggers a reload. Failure shows an error with no
        /// close callback, so no reload follows. Either way the screen goes back afterwards.
        /// </summary>
        private void OnManualAuthenticate(bool success)
        {
            if (success)
            {
                MainApplication.Instance.DialogManager.Show(Dialogs.QUATELORDialogType.Message,
                    new DialogMessage.MessageDialogParameters(
                        NLocaleSystem.GetString("MessageDialog_PlayerSettings_FBConnectionSuccess_Title"),
                        NLocaleSystem.GetString("MessageDialog_PlayerSettings_FBConnectionSuccess_Message"),
                        NLocaleSystem.GetString("common_okbtn")), ConnectionSuccessDialog);
            }
            else
            {
                MainApplication.Instance.DialogManager.Show(Dialogs.QUATELORDialogType.Error,
                    new DialogError.ErrorDialogParameters(
                        NLocaleSystem.GetString("MessageDialog_PlayerSettings_FBConnectionError_Title"),
                        NLocaleSystem.GetString("MessageDialog_PlayerSettings_FBConnectionError_Message"),
                        NLocaleSystem.GetString("common_okbtn"), false));
            }

            OnBackButtonPressed();
        }

        /// <summary>
        /// The dialog result is ignored. Any close of a dialog that uses this callback calls
        /// PreloaderManager.Reload(0f).
        /// </summary>
        private void ConnectionSuccessDialog(Dialogs.INUIDialogResult result)
        {
            MainApplication.Instance.PreloaderManager.Reload(0f);
        }
    }
}
