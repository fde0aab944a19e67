/*
 * Abstract base shared by the create and edit flows of the corporation form. Subclasses supply the
 * initial flag, region and minimum power, the submit button caption and the submit action. The
 * base provides a local profanity check of name and tag and maps error codes to localized message
 * dialogs. Both subclasses call Validate before sending and ProcessError from their result
 * callbacks, so a failure in either flow ends in one message dialog.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using Core.ErrorHandling;
using Core.Utilities.Other;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Corporations;
using UI.NDialogs.DialogMessage;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;

namespace UI.NScreens.NCorporationCreationScreen
{
    public abstract class CorporationModificationViewModel
    {
        /// <summary>
        /// The form screen passes this flag to the flag provider when it attaches the edit source
        /// on activation.
        /// </summary>
        public abstract CorporationFlag GerDefaultFlag();
        public abstract GameParameters.Regions GetRegion();
        public abstract long GetMinPower();
        public abstract void ModifyCreateButton(NLocalizedButton button);

        /// <summary>
        /// Called by the form screen with the current input values; implementations validate, send
        /// the request and handle the answer in a callback.
        /// </summary>
        public abstract void PerformAction(string name, string tag, long minPower, GameParameters.Regions region,
            CorporationFlag flag);

        /// <summary>
        /// Checks the name before the tag and stops at the first failure, so at most one dialog
        /// appears. For example, an offensive name together with an offensive tag reports only the
        /// name. Returns true only when both pass the profanity filter.
        /// </summary>
        protected bool Validate(string name, string tag)
        {
            if (!ProfanityFilter.Instance.IsFine(name))
            {
                ProcessError(ErrorCode.Corporation_NameIsOffensive);
                return false;
            }

            if (!ProfanityFilter.Instance.IsFine(tag))
            {
                ProcessError(ErrorCode.Corporation_TagIsOffensive);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Groups related codes into one dialog: reserved, too long, too short and invalid-symbol
        /// names share one text, and the matching tag codes share another. Offensive name and
        /// offensive tag, which Validate raises locally, have their own texts. Any code not listed
        /// falls to the general error text.
        /// </summary>
        protected void ProcessError(ErrorCode errorCode)
        {
            string errorTitle;
            string description;

            switch (errorCode)
            {
                case ErrorCode.Corporation_NameTaken:
                    errorTitle = NLocaleSystem.GetString("MessageDialog_CorporationCreation_CorpNameIsAlreadyTaken_Title");
                    description = NLocaleSystem.GetString("MessageDialog_CorporationCreation_CorpNameIsAlreadyTaken");
                    break;
                case ErrorCode.Corporation_TagTaken:
                    errorTitle = NLocaleSystem.GetString("MessageDialog_CorporationCreation_CorpTagIsAlreadyTaken_Title");
                    description = NLocaleSystem.GetString("MessageDialog_CorporationCreation_CorpTagIsAlreadyTaken");
                    break;
                case ErrorCode.Corporation_PowerLimitNotMet:
                    errorTitle = NLocaleSystem.GetString("MessageDialog_CorporationCreation_RequirementsNotMet_Title");
                    description = NLocaleSystem.GetString("MessageDialog_CorporationCreation_RequirementsNotMet");
                    break;
                case ErrorCode.ReservedCorporationName:
                case ErrorCode.Corporation_NameTooLong:
                case ErrorCode.Corporation_NameTooShort:
                case ErrorCode.Corporation_NameHasInvalidSymbols:
                    errorTitle = NLocaleSystem.GetString("MessageDialog_CorporationCreation_WrongCorpName_Title");
                    description = NLocaleSystem.GetString("MessageDialog_CorporationCreation_WrongCorpName");
                    break;
                case ErrorCode.Corporation_NameIsOffensive:
                    errorTitle = NLocaleSystem.GetString("MessageDialog_CorporationCreation_OffensiveName_Title");
                    description = NLocaleSystem.GetString("MessageDialog_CorporationCreation_OffensiveName");
                    break;
                case ErrorCode.Corporation_TagTooLong:
                case ErrorCode.Corporation_TagTooShort:
                case ErrorCode.Corporation_TagHasInvalidSymbols:
                case ErrorCode.ReservedCorporationTag:
                    errorTitle = NLocaleSystem.GetString("MessageDialog_CorporationCreation_WrongCorpTag_Title");
                    description = NLocaleSystem.GetString("MessageDialog_CorporationCreation_WrongCorpTag");
                    break;
                case ErrorCode.Corporation_TagIsOffensive:
                    errorTitle = NLocaleSystem.GetString("MessageDialog_CorporationCreation_OffensiveTag_Title");
                    description = NLocaleSystem.GetString("MessageDialog_CorporationCreation_OffensiveTag");
                    break;
                default:
                    errorTitle = NLocaleSystem.GetString("MessageDialog_CorporationCreation_GeneralError_Title");
                    description = NLocaleSystem.GetString("MessageDialog_CorporationCreation_GeneralError");
                    break;
            }

            // The dialog button caption is the literal "OK" rather than a locale key.
            Core.MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
                new MessageDialogParameters(errorTitle, description, "OK"));
        }
    }
}
