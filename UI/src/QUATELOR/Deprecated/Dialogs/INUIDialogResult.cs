namespace QUATELOR.Deprecated.Dialogs
{
    /// <summary>
    /// What a dialog hands to its onFinished callback; each dialog gives its own result class.
    /// </summary>
    public interface INUIDialogResult
    {
    }
}
