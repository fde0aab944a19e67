namespace QUATELOR.Deprecated.Dialogs
{
    /// <summary>
    /// What a dialog is shown with; each dialog casts it to its own parameters class.
    /// </summary>
    public interface INUIDialogParameters
    {
    }
}
