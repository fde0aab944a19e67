/*
 * Game exception that, when processed, shows an error dialog with its title and description and a
 * continue button that just closes, then runs the base processing. Its external report goes
 * through ErrorReporter.SendNotifyError, so it is dropped after a reloadable error and when its
 * type was already reported.
 */
using System;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;

namespace Core.ErrorHandling
{
	public class GameUserNotifyingException : BaseGameTypedException
	{
		public GameUserNotifyingException(GameErrorType type, string uniqueType, string failTitle, string failMessage)
			: base(type, uniqueType, failTitle, failMessage)
		{
		}

		public GameUserNotifyingException(GameErrorType type, string failTitle, string failMessage)
			: base(type, failTitle, failMessage)
		{
		}

		public GameUserNotifyingException(GameErrorType type, string failTitle, string failMessage, Exception innerException)
			: base(type, failTitle, failMessage, innerException)
		{
		}

		public override void Process()
		{
			MainApplication.Instance.DialogManager.Wrapper.ShowError(Title, GetDescription(), NLocaleSystem.GetString("login_screen_continue"), QUATELORDialogWrapper.ErrorDialogBehaviour.JustClose);
			base.Process();
		}

		protected override void SendExternalReport(string errorType, string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace)
		{
			ErrorReporter.SendNotifyError(errorType, errorName32Symbols, errorMessage, innerExceptionMesage, stackTrace);
		}
	}
}
