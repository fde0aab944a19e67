/*
 * Exception for errors that are shown to the user but not reported externally. The constructors
 * turn a GameErrorType or ConnectionErrorType into an int code, and the localized title and text
 * are looked up at construction. Process marks the session so that statistics errors are not sent,
 * logs a warning, and shows an error dialog whose behaviour subclasses can override.
 */
using System;
using QUATELOR;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Common.SharedProviders;

namespace Core.ErrorHandling
{
	public abstract class BaseNoExternalReportException : Exception, IGameException
	{
		private string _message;

		protected int ErrorCode;
		protected string Title;
		protected string Description;
		protected string FullMessage;
		
		/// <summary>
		/// Leaves FullMessage null, so a subclass using this constructor must set FullMessage
		/// before Process runs.
		/// </summary>
		protected BaseNoExternalReportException() { }

        protected BaseNoExternalReportException(GameErrorType errorType, string message) 
            : this((int)errorType, message) { }

        protected BaseNoExternalReportException(ConnectionErrorType errorType, string message) 
            : this((int)errorType, message) { }

		/// <summary>
		/// Looks up the localized strings once, here, so later locale changes do not affect this
		/// instance. Code 12 gives Description "Error:12".
		/// </summary>
		protected BaseNoExternalReportException(int errorCode, string message)
		{
            ErrorCode = errorCode;
			Description = "Error:" + errorCode;
			_message = message;
            Title = NLocaleSystem.GetString(string.Format("Error_ErrorCode_{0}_Title", errorCode));
            FullMessage = NLocaleSystem.GetString(string.Format("Error_ErrorCode_{0}", errorCode));
		}

        public override string Message
        {
            get
            {
                // Gives "Error:12, text" when a message is present. A null message gives just
                // "Error:12", while an empty string still adds ", ".
                string final = Description;

                if (_message != null)
                {
                    final = Description + ", " + _message;
                }

                return final;
            }
        }

        public void Process()
        {
			ErrorReporter.NoSendStatisticsErrorInSession = true;
			
            string resultFullMessage;
            string resultTitle;

            // Only FullMessage is checked for an untranslated key; when it is missing, both title
            // and text use the generic fallback.
            if(FullMessage.Contains("KEY")) 
            {
                resultFullMessage = "Something went wrong. Please, restart the game and try again.";
                resultTitle = "Common Error";
            }
            else 
            {
                resultFullMessage = FullMessage;
                resultTitle = Title;
            }

            string bugReport = resultTitle + " : " + resultFullMessage;
            uLogger.Log(bugReport, uLogLevel.Warning, "ErrorHandler");
			
            ShowDialogInternal(resultTitle, resultFullMessage);
        }

        protected virtual void ShowDialogInternal(string title, string message)
        {
            MainApplication.Instance.DialogManager.Wrapper.ShowError(title,
                                                                     message,
                                                                     NLocaleSystem.GetString("login_screen_continue"),
                                                                     DialogBehaviourType);
        }

        /// <summary>
        /// The default makes the dialog reload on close; subclasses can change this.
        /// </summary>
        protected virtual QUATELORDialogWrapper.ErrorDialogBehaviour DialogBehaviourType
        {
            get
            {
                return QUATELORDialogWrapper.ErrorDialogBehaviour.ReloadOnClose;
            }
        }
	}
}
