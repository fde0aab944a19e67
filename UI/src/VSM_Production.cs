/// <summary>
/// One manager with Normal and Stats states.
/// </summary>
public static class VSM_Production
{
    public enum Managers
    {
        VSM_Production_Manager
    }

    public enum VSM_Production_Manager
    {
        Normal,
        Stats
    }
}
