/// <summary>
/// One manager with four tech tree card states, with Unavailable first.
/// </summary>
public static class VSM_TechTreeCard
{
    public enum Managers
    {
        TechTreeCardState
    }

    public enum TechTreeCardState
    {
        Unavailable,
        Available,
        Perfect,
        InProgress
    }
}
