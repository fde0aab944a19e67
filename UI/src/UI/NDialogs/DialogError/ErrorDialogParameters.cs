/*
 * Immutable input for ErrorDialog, set once in the constructor: title and text fill the dialog
 * content, and ButtonExitShow, false unless passed, decides whether the exit button appears.
 */
using QUATELOR.Deprecated.Dialogs;

namespace UI.NDialogs.DialogError
{
    /// <summary>
    /// Parameters for <see cref="ErrorDialog"/>
    /// </summary>
    public sealed class ErrorDialogParameters : INUIDialogParameters
    {
        public string Title { get; private set; }

        public string Text { get; private set; }

        public string ButtonText { get; private set; }

        public bool ButtonExitShow { get; private set; }

        public ErrorDialogParameters(string title, string text, string buttonText, bool buttonExitShow = false)
        {
            Title = title;
            Text = text;
            ButtonText = buttonText;
            ButtonExitShow = buttonExitShow;
        }
    }
}
