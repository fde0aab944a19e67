/*
 * Concrete exception built on BaseGameTypedException that, when running in the editor, also shows
 * a reload-on-close error dialog. The dialog is shown before the base Process logs the error, and
 * external reports go through ErrorReporter.SendNotifyError.
 */
using System;

namespace Core.ErrorHandling
{
    public class EditorReloadableException : BaseGameTypedException
    {
        public EditorReloadableException(GameErrorType type, string uniqueType, string failTitle, string failMessage) 
            : base(type, uniqueType, failTitle, failMessage)
        { }

        public EditorReloadableException(GameErrorType type, string failTitle, string failMessage) 
            : base(type, failTitle, failMessage)
        { }

        public EditorReloadableException(GameErrorType type, string failTitle, string failMessage, Exception innerException) 
            : base(type, failTitle, failMessage, innerException)
        { }


        public override void Process()
        {
            // Outside the editor no dialog is shown here, and only the logging and report in the
            // base Process happen.
            if (GameSettings.ApplicationSettings.IsEditor)
            {
                // Title and GetDescription give debug text or localized text depending on the
                // build.
                MainApplication.Instance.DialogManager.Wrapper.ShowError(Title,
                                                                         GetDescription(),
                                                                         QUATELOR.Localization.NLocaleSystem.GetString("login_screen_continue"),
                                                                         QUATELOR.Deprecated.Dialogs.QUATELORDialogWrapper.ErrorDialogBehaviour.ReloadOnClose);
            }

            // Called in every case, so the log and external report do not depend on the editor
            // check.
            base.Process();
        }

        protected override void SendExternalReport(string errorType, string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace)
        {
            ErrorReporter.SendNotifyError(errorType, errorName32Symbols, errorMessage, innerExceptionMesage, stackTrace);
        }
    }
}
