/*
 * Turns a lost connection into an exception that hides and blocks app notifications as soon as it
 * is constructed. When its dialog is shown, it displays a localized connection-problem error whose
 * close action soft-reloads. The title and message passed to ShowDialogInternal are ignored.
 * ReportError builds one and hands it to ErrorHandler.Process.
 */
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;

namespace Core.ErrorHandling
{
	public class ConnectionFailedException : BaseNoExternalReportException
	{
		public ConnectionFailedException(ConnectionErrorType type, string message)
			: base(type, message)
		{
			// This runs in the constructor, before any processing, and is skipped when the
			// application or its notification system does not exist yet.
			MainApplication application = MainApplication.Instance;
			if (application != null && application.NotificationSystem != null)
			{
				application.NotificationSystem.HideNotifications();
				application.NotificationSystem.Block();
			}
		}

		public static void ReportError(ConnectionErrorType type, string message = null)
		{
			ConnectionFailedException exception = new ConnectionFailedException(type, message);
			ErrorHandler.Process(exception);
		}

		protected override void ShowDialogInternal(string title, string message)
		{
			string dialogTitle = NLocaleSystem.GetString("connection_timeout_title");
			string dialogMessage = NLocaleSystem.GetString("connection_timeout_message");

			// If a looked-up text contains "KEY", a fixed English text replaces it.
			if (dialogTitle.Contains("KEY"))
			{
				dialogTitle = "Internet connection problem.";
			}
			if (dialogMessage.Contains("KEY"))
			{
				dialogMessage = "Please check the connection and try again.";
			}

			MainApplication.Instance.DialogManager.Wrapper.ShowError(dialogTitle, dialogMessage, NLocaleSystem.GetString("login_screen_continue"), DialogBehaviourType);
		}

		protected override QUATELORDialogWrapper.ErrorDialogBehaviour DialogBehaviourType
		{
			get { return QUATELORDialogWrapper.ErrorDialogBehaviour.SoftReloadOnClose; }
		}

		public override string ToString()
		{
			return base.ToString();
		}
	}
}
