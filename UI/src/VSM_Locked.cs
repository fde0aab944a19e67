/// <summary>
/// One manager with Normal and Stats states.
/// </summary>
public static class VSM_Locked
{
    public enum Managers
    {
        VSM_Locked_Manager
    }

    public enum VSM_Locked_Manager
    {
        Normal,
        Stats
    }
}
