/*
 * Processes a reloadable game error by registering it on the application state, then showing an
 * error dialog that reloads on close unless the error reporter is blocked, and finally running
 * base processing. An optional extra stack trace given at construction is appended to the full
 * message and to the trace sent with the external report.
 */
using QUATELOR;
using QUATELOR.Deprecated.Dialogs;

namespace Core.ErrorHandling
{
    public class ReloadableException : BaseGameTypedException
    {
        /// <summary>
        /// Stays empty for every constructor except the five-argument one, so the message and the
        /// report trace then stay as the base builds them.
        /// </summary>
        private readonly string _customStackTrace = string.Empty;
        public ReloadableException(GameErrorType type, string uniqueType, string failTitle, string message)
            : this(type, uniqueType, failTitle, message, string.Empty)
        {
        }

        public ReloadableException(GameErrorType type, string uniqueType, string failTitle, string message, string stackTrace)
            : base(type, uniqueType, failTitle, message)
        {
            _customStackTrace = stackTrace;
        }

        public ReloadableException(GameErrorType type, string failTitle, string failMessage)
            : base(type, failTitle, failMessage)
        {
        }

        public ReloadableException(GameErrorType type, string failTitle, string failMessage, System.Exception innerException)
            : base(type, failTitle, failMessage, innerException)
        {
        }

        /// <summary>
        /// The error is registered on the state before the dialog opens, and base processing runs
        /// only after both steps.
        /// </summary>
        public override void Process()
        {
            MainApplication.Instance.State.RegisterReloadableError();
            ShowDialog();
            base.Process();
        }

        protected override string GetFullMessage()
        {
            string exceptionMessage = base.GetFullMessage();
            // For example, a base message "Timeout" and a custom trace "at Load()" come back as
            // those two strings joined by one newline.
            return string.IsNullOrEmpty(_customStackTrace) ? exceptionMessage : $"{exceptionMessage}\n{_customStackTrace}";
        }

        protected virtual void ShowDialog()
        {
            if (!ErrorReporter.Blocked)
            {
                MainApplication.Instance.DialogManager.Wrapper.ShowError(
                    Title,
                    GetDescription(),
                    QUATELOR.Localization.NLocaleSystem.GetString("login_screen_continue"),
                    QUATELORDialogWrapper.ErrorDialogBehaviour.ReloadOnClose);
            }
            else
            {
                uLogger.Log("Blocked showing Reload dialog due to the ErrorReporter's state.", uLogLevel.SERVER,
                            "ErrorHandler");
            }
        }

        protected override void SendExternalReport(string errorTypeString, string errorName32Symbols, string errorMessage,
            string innerExceptionMesage, string stackTrace)
        {
            string traceData = stackTrace;
            // Joins the two traces with no separator and then trims newlines and spaces from both
            // ends. For example, "a" plus newline, followed by "b" plus newline and space, becomes
            // "a", newline, "b". Without a custom trace, the base trace is sent untrimmed.
            if (!string.IsNullOrEmpty(_customStackTrace))
            {
                traceData += _customStackTrace;
                traceData = traceData.Trim('\n', ' ');
            }

            ErrorReporter.SendReloadableError(errorTypeString, errorName32Symbols, errorMessage, innerExceptionMesage, traceData);
        }
    }
}
