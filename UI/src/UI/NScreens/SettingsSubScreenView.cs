/*
 * Settings screen view. Its buttons call SwitchMode on the view model, and the view model's
 * ScreenModeChanged event is answered by updating the header, back button and visible section.
 * Applying changes in the avatar, language or chat-region widget returns to the PlayerSettings
 * root. Each activation starts on the section named in the screen parameters.
 */
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using QUATELOR.Screens;
using Core.Statistics;
using UnityEngine;

namespace UI.NScreens
{
	public class SettingsSubScreenView : ScreenViewBase<SettingsSubScreenViewModel, SubwindowScreenParameters>
	{
		[SerializeField] private QUATELORLabelLocale _headerLocale;
		
		[SerializeField] private UIButton _buttonBack;
		[SerializeField] private UIButton _buttonEditAvatar;

		[SerializeField] private UIButton _languageButton;
		[SerializeField] private UIButton _languageSystemButton;
		[SerializeField] private UIButton _languageChatButton;
		[SerializeField] private UIButton _parametersButton;
		[SerializeField] private UIButton _communityButton;
		[SerializeField] private UIButton _supportButton;
		[SerializeField] private UIButton _notificationsButton;

		[SerializeField] private LanguageSelectionSettings _languageSelection;
		[SerializeField] private LanguageChatSelectionSettings _languageChatSelection;
		[SerializeField] private AvatarSelectionWidget _avatarSelection;

		[SerializeField] private UIScrollView _modeButtonsScrollView;
		[SerializeField] private SettingsSubScreenViewStateController _viewStateController;

		private SubwindowSettingsScreenParams _viewParams;

		protected override void OnInitialized()
		{
			base.OnInitialized();

			_languageButton.onClick.AddIfNotPresent(() => SwitchMode(SettingsMode.Language));
			_parametersButton.onClick.AddIfNotPresent(() => SwitchMode(SettingsMode.Parameters));
			_communityButton.onClick.AddIfNotPresent(() => SwitchMode(SettingsMode.Community));
			_notificationsButton.onClick.AddIfNotPresent(() => SwitchMode(SettingsMode.Notifications));
			_languageSystemButton.onClick.AddIfNotPresent(() => SwitchMode(SettingsMode.LanguageSystem));
			_languageChatButton.onClick.AddIfNotPresent(() => SwitchMode(SettingsMode.LanguageChat));
			// Support opens the FAQ directly and does not change mode.
			_supportButton.onClick.AddIfNotPresent(ShowSupport);
			_buttonBack.onClick.AddIfNotPresent(OnBackButtonClick);
			_buttonEditAvatar.onClick.AddIfNotPresent(OnEditAvatarButtonClick);
		}

		protected override void OnActivated(bool instantly)
		{
			base.OnActivated(instantly);

			// The screen must be opened with SubwindowSettingsScreenParams. Any other type leaves
			// _viewParams null and the next line throws.
			_viewParams = ViewParams as SubwindowSettingsScreenParams;

			ViewModel.SwitchMode(_viewParams.SectionToShow);

			_modeButtonsScrollView.ResetPosition();
		}

		/// <summary>
		/// Subscribe and Unsubscribe must stay mirrored so that handlers are not added twice or
		/// left attached after the screen closes.
		/// </summary>
		protected override void Subscribe()
		{
			base.Subscribe();

			ViewModel.ScreenModeChanged += OnScreenModeChanged;
			_avatarSelection.ChangesApplied += OnBackButtonClick;
			_languageSelection.ChangesApplied += OnBackButtonClick;
			_languageChatSelection.ChangesApplied += OnBackButtonClick;
		}

		protected override void Unsubscribe()
		{
			base.Unsubscribe();

			ViewModel.ScreenModeChanged -= OnScreenModeChanged;
			_avatarSelection.ChangesApplied -= OnBackButtonClick;
			_languageSelection.ChangesApplied -= OnBackButtonClick;
			_languageChatSelection.ChangesApplied -= OnBackButtonClick;
		}

		protected override void OnDeactivated(bool instantly)
		{
			base.OnDeactivated(instantly);

			// Closing while in Notifications mode skips the screen-closed statistic.
			if (ViewModel.CurrentMode != SettingsMode.Notifications)
				StatisticsHelper.SendSettingsScreenClosed();
		}

		private void SwitchMode(SettingsMode newMode)
		{
			ViewModel.SwitchMode(newMode);
		}

		/// <summary>
		/// The header key lookup needs CurrentMode to be in the view model's header table. The
		/// state controller also fades the content in.
		/// </summary>
		private void OnScreenModeChanged()
		{
			_headerLocale.Id = ViewModel.HeaderKey;
			_buttonBack.gameObject.SetActive(ViewModel.ShowBackButton);
			_viewStateController.SwitchMode(ViewModel.CurrentMode);
		}

		private void ShowSupport()
		{
			MainApplication.Instance.MainHelpShift.ShowFaq();
		}

		/// <summary>
		/// Back always returns to the root mode, where ShowBackButton is false, so the back button
		/// hides itself.
		/// </summary>
		private void OnBackButtonClick()
		{
			ViewModel.SwitchMode(SettingsMode.PlayerSettings);
		}

		private void OnEditAvatarButtonClick()
		{
			ViewModel.SwitchMode(SettingsMode.Avatar);
		}
    }
}
