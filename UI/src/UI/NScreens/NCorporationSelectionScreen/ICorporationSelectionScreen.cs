namespace UI.NScreens.NCorporationSelectionScreen
{
    /// <summary>
    /// The corporation selection screen as the owner of its corporation lists; the list rows are activated with it.
    /// </summary>
    public interface ICorporationSelectionScreen
    {
    }
}
