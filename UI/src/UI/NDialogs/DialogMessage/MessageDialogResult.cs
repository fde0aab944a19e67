using QUATELOR.Deprecated.Dialogs;

namespace UI.NDialogs.DialogMessage
{
    /// <summary>
    /// Result of <see cref="MessageDialog"/> dialog output
    /// </summary>
    public class MessageDialogResult : INUIDialogResult
    {
    }
}
