/*
 * Declares two ways to show a dialog: an error with title, text, button text and close behaviour,
 * or a plain OK message.
 */
namespace QUATELOR.Deprecated.Dialogs
{
    public interface INUIDialogWrapper
    {
        void ShowError(string title, string text, string buttonText, QUATELORDialogWrapper.ErrorDialogBehaviour closeBehaviour);
        void ShowOkMessage(string text);
    }
}
