using QUATELOR.Deprecated.Dialogs;

namespace UI.NDialogs.DialogError
{
    /// <summary>
    /// Result of <see cref="ErrorDialog"/> dialog output
    /// </summary>
    public sealed class ErrorDialogResult : INUIDialogResult
    {
    }
}
