/// <summary>
/// One manager with Normal and Stats states.
/// </summary>
public static class VSM_Progress
{
    public enum Managers
    {
        VSM_Progress_Manager
    }

    public enum VSM_Progress_Manager
    {
        Normal,
        Stats
    }
}
