namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    /// <summary>
    /// The model of one row of the flag editor's banner and colour lists.
    /// </summary>
    public interface IListItemViewModel
    {
    }
}
