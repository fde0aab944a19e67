/*
 * Read-only input for MessageDialog. The three-argument constructor leaves Icon at the enum's
 * default value, and the four-argument one chains to it before setting the icon that DialogContent
 * looks up.
 */
using QUATELOR.Deprecated.Dialogs;

namespace UI.NDialogs.DialogMessage
{
    /// <summary>
    /// Parameters for <see cref="MessageDialog"/>
    /// </summary>
    public class MessageDialogParameters : INUIDialogParameters
    {
        public string Title { get; private set; }

        public string Text { get; private set; }

        public string ButtonText { get; private set; }

        public DialogIcon Icon { get; private set; }

        public MessageDialogParameters(string title, string text, string buttonText)
        {
            Title = title;
            Text = text;
            ButtonText = buttonText;
        }

        public MessageDialogParameters(string title, string text, string buttonText, DialogIcon icon) : this(title, text, buttonText)
        {
            Icon = icon;
        }
    }
}
