/// <summary>
/// Virtual state manager modes for TWC
/// </summary>
public static class VSM_TWCScreen
{
    public enum Managers
    {
        VSM_TWCScreenManager
    }

    /// <summary>
    /// WarpBeaconsState is 0, so a default-initialised value is WarpBeaconsState.
    /// </summary>
    public enum VSM_TWCScreenManager
    {
        WarpBeaconsState,
        RepairWorkshopState
    }
}
