/*
 * Base for game exceptions that carry a GameErrorType, an optional unique type string and a title.
 * It builds a user-facing title and description, taken either from debug text or from localized
 * keys tied to the numeric error code. Process logs a full report and passes its parts to the
 * subclass through SendExternalReport.
 */
using System;
using QUATELOR;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Common.SharedProviders;

namespace Core.ErrorHandling
{
    public abstract class BaseGameTypedException : Exception, IGameException
    {
        protected GameErrorType ErrorType { get; set; }
        
        private string ErrorUniqueTypeString { get; set; }
        
        /// <summary>
        /// Falls back to the enum name when no unique string was set, as happens with the two
        /// constructors that take no uniqueType.
        /// </summary>
        protected string ErrorUniqueType
        {
            get
            {
                return string.IsNullOrEmpty(ErrorUniqueTypeString)
                        ? ErrorType.ToString()
                        : ErrorUniqueTypeString;
            }
            
            set
            {
                ErrorUniqueTypeString = value;
            }
        }

        protected string ErrorTitle;

        /// <summary>
        /// Receives the runtime type name, ErrorUniqueType, the message with ErrorTitle prepended,
        /// the inner exception text (or an empty string), and the stack trace.
        /// </summary>
        protected abstract void SendExternalReport(string errorType, string errorName32Symbols, string errorMessage, string innerExceptionMesage, string stackTrace);

        protected BaseGameTypedException(GameErrorType type, string uniqueType, string failTitle, string message)
            : base(message)
        {
            ErrorType = type;
            ErrorUniqueType = uniqueType;
            ErrorTitle = failTitle;
        }

        protected BaseGameTypedException(GameErrorType type, string failTitle, string message)
            : base(message)
        {
            ErrorType = type;
            ErrorTitle = failTitle;
        }

        protected BaseGameTypedException(GameErrorType type, string failTitle, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorType = type;
            ErrorTitle = failTitle;
        }

        /// <summary>
        /// In debug builds, title and unique type are joined with no separator. Otherwise the
        /// code-specific key is tried first, for example "Error_ErrorCode_5_Title" for a value of
        /// 5, then the key for code 0, and finally the literal text. Any lookup that is empty or
        /// contains "KEY" is treated as untranslated, and the code number is appended.
        /// </summary>
        protected string Title
        {
            get
            {
                if (MainApplication.DebugProvider.IsDebugBuild)
                    return String.Format("Error: {0}{1} ({2})", ErrorTitle, ErrorUniqueType, (int)ErrorType);
                
                string locTitle = NLocaleSystem.GetString(string.Format("Error_ErrorCode_{0}_Title", (int)ErrorType));
                
                if (!string.IsNullOrEmpty(locTitle) && !locTitle.Contains("KEY"))
                    return locTitle + " " + (int)ErrorType;
                
                string defaultLocTitle = NLocaleSystem.GetString("Error_ErrorCode_0_Title");
                
                if (!string.IsNullOrEmpty(defaultLocTitle) && !defaultLocTitle.Contains("KEY"))
                    return defaultLocTitle + " " + (int)ErrorType;
                
                return "Error " + (int)ErrorType;
            }
        }

        /// <summary>
        /// For a unique type "Assert_x" and code 3, the result is "Code: Assert_x (3)", a new line,
        /// then "Contents:" followed by Message. For Unknown the number is left out.
        /// </summary>
        protected virtual string GetFullMessage()
        {
            string errorTypeString = ErrorType != GameErrorType.Unknown ? " (" + (int)ErrorType + ")" : string.Empty;
            string code = String.Format("Code: {0}{1}", ErrorUniqueType, errorTypeString);
            return String.Format("{0}{1}Contents:{2}", code, Environment.NewLine, Message);
        }

        /// <summary>
        /// Uses the same fallback order as Title, but with keys that lack the "_Title" suffix and
        /// no code appended.
        /// </summary>
        protected string GetDescription()
        {
            if (MainApplication.DebugProvider.IsDebugBuild)
                return GetFullMessage();

            string locDescription = NLocaleSystem.GetString(string.Format("Error_ErrorCode_{0}", (int)ErrorType));
            if (!string.IsNullOrEmpty(locDescription) && !locDescription.Contains("KEY"))
                return locDescription;
            
            string defaultLocDescription = NLocaleSystem.GetString("Error_ErrorCode_0");
            if (!string.IsNullOrEmpty(defaultLocDescription) && !defaultLocDescription.Contains("KEY"))
                return defaultLocDescription;

            return "Tap 'Ok' to reload";
        }

        public virtual void Process()
        {
            // Logged at Error level before any external report is sent.
            string formattedBugReport = string.Format("Error Type: {0} Message: {1}\nStackTrace: {2}\nInner Exception: {3}", ErrorUniqueType, GetFullMessage(), StackTrace, InnerException != null ? InnerException.ToString() : "null");
            uLogger.Log(formattedBugReport, uLogLevel.Error, "ErrorHandler");

            // Gives the concrete subclass name, not this base type.
            string type = GetType().ToString();

            string errorName32Symbols = ErrorUniqueType;
            string message = !string.IsNullOrEmpty(Message) ? Message : "No message.";
            // An exception that was created but never thrown has no stack trace, so an empty
            // string is passed instead.
            string stackTrace = !string.IsNullOrEmpty(StackTrace) ? StackTrace : string.Empty;

            message = ErrorTitle + "\n" + message;

            string innerExceptionMesages = string.Empty;
            if (InnerException != null)
            {
                innerExceptionMesages += "Inner Exception: " + InnerException;
                innerExceptionMesages += "\nEnd Of Inner Exception";
            }

            SendExternalReport(type, errorName32Symbols, message, innerExceptionMesages, stackTrace);
        }
    }
}
