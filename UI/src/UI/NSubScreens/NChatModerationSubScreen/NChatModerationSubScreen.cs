/*
 * Moderator sub-screen for banning or unbanning one chat contact. ActivateContents stores the
 * contact from the parameters, shows its name and id, and wires the buttons. The handlers are
 * removed again when hiding starts. Every button ends in BanUser, which sends the duration in
 * minutes to the ban facade.
 */
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using SA.Messenger.Models;
using UI.NDialogs.DialogMessage;
using UnityEngine;

namespace UI.NSubScreens.NChatModerationSubScreen
{
	public class NChatModerationSubScreen : QUATELORSubScreen
	{
		[SerializeField]
		protected UILabel PlayerInfoLabel;

		[SerializeField]
		protected UIInput HoursInput;

		[SerializeField]
		protected NLocalizedButton ConfirmHoursBanButton;

		[SerializeField]
		protected NLocalizedButton OneHourBanButton;

		[SerializeField]
		protected NLocalizedButton OneDayBanButton;

		[SerializeField]
		protected NLocalizedButton OneMonthBanButton;

		[SerializeField]
		protected NLocalizedButton UnbanButton;

		private BasicContact _contact;

		public override ScreenType ScreenType
		{
			get
			{
				return ScreenType.ChatModeration;
			}
		}

		protected override void ActivateContents(AbstractScreenParameters parameters)
		{
			NChatModerationSubScreenParameters nChatModerationSubScreenParameters = parameters as NChatModerationSubScreenParameters;
			// With missing or wrong-type parameters the screen keeps its previous contact and no
			// handlers are added.
			if (nChatModerationSubScreenParameters == null)
			{
				return;
			}
			_contact = nChatModerationSubScreenParameters.Contact;
			PlayerInfoLabel.text = string.Format("{0} ({1})", _contact.GetFullName(), _contact.ContactId);
			Subscribe();
		}

		protected override void ScreenHideStarted()
		{
			base.ScreenHideStarted();
			Unsubscribe();
		}

		private void Subscribe()
		{
			// AddIfNotPresent keeps repeated activations from stacking duplicate handlers.
			OneHourBanButton.onClick.AddIfNotPresent(OnOneHourBanButtonClick);
			OneDayBanButton.onClick.AddIfNotPresent(OnOneDayBanButtonClick);
			OneMonthBanButton.onClick.AddIfNotPresent(OnOneMonthBanButtonClick);
			ConfirmHoursBanButton.onClick.AddIfNotPresent(OnConfirmButtonClick);
			UnbanButton.onClick.AddIfNotPresent(OnUnbanButtonClick);
		}

		private void Unsubscribe()
		{
			OneHourBanButton.onClick.RemoveIfPresent(OnOneHourBanButtonClick);
			OneDayBanButton.onClick.RemoveIfPresent(OnOneDayBanButtonClick);
			OneMonthBanButton.onClick.RemoveIfPresent(OnOneMonthBanButtonClick);
			ConfirmHoursBanButton.onClick.RemoveIfPresent(OnConfirmButtonClick);
			UnbanButton.onClick.RemoveIfPresent(OnUnbanButtonClick);
		}

		private void BanUser(int hours)
		{
			// Hours are converted to minutes: 24 hours are sent as 1440.
			GameClient.Instance.BanFacade.BanUser(_contact.ContactId, hours * 60);
		}

		private void OnOneHourBanButtonClick()
		{
			BanUser(1);
		}

		private void OnOneDayBanButtonClick()
		{
			BanUser(24);
		}

		private void OnOneMonthBanButtonClick()
		{
			// 720 hours is 30 days.
			BanUser(720);
		}

		private void OnUnbanButtonClick()
		{
			// A zero-length ban is what the unban button sends.
			BanUser(0);
		}

		private void OnConfirmButtonClick()
		{
			int hours;
			// Any text that int.TryParse accepts is sent as is; anything else shows a localized
			// parse-error message dialog and sends nothing.
			if (int.TryParse(HoursInput.value, out hours))
			{
				BanUser(hours);
				return;
			}
			MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, new MessageDialogParameters(NLocaleSystem.GetString("MessageDialog_ChatModeration_ParseError_Title"), NLocaleSystem.GetString("MessageDialog_ChatModeration_ParseError_Message"), NLocaleSystem.GetString("common_okbtn")), null, null);
		}
	}
}
