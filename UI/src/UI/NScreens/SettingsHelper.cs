/*
 * Shows the apply-changes confirmation through the main DialogManager, with localized header and
 * description, and passes the user's answer to the callback. One method offers Yes and No buttons.
 * The other shows a single-button message whose button text key defaults to Common_YesBtn.
 */
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;

namespace UI.NScreens
{
	public static class SettingsHelper
	{
		public static void ShowReloadYesNoDialog(System.Action<INUIDialogResult> callback)
		{
			string headerMessage = NLocaleSystem.GetString("settings_apply_changes_dialog_header");
			string bodyMessage = NLocaleSystem.GetString("settings_apply_changes_dialog_description");

			// The last argument is an empty string.
			UI.NDialogs.DialogYesNo.YesNoDialogParameters viewParams = new UI.NDialogs.DialogYesNo.YesNoDialogParameters(headerMessage, bodyMessage, NLocaleSystem.GetString("Common_YesBtn"), NLocaleSystem.GetString("Common_NoBtn"), string.Empty);
			Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, viewParams, callback);
		}

		public static void ShowReloadYesDialog(System.Action<INUIDialogResult> callback, string localeString = "Common_YesBtn")
		{
			string headerMessage = NLocaleSystem.GetString("settings_apply_changes_dialog_header");
			string bodyMessage = NLocaleSystem.GetString("settings_apply_changes_dialog_description");
			
			UI.NDialogs.DialogMessage.MessageDialogParameters viewParams =  new UI.NDialogs.DialogMessage.MessageDialogParameters(headerMessage, bodyMessage, NLocaleSystem.GetString(localeString));
			Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, viewParams, callback);
		}
	}
}
