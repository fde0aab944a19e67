/// <summary>
/// One manager switching the rally screen between attacker and defender.
/// </summary>
public static class VSM_RallyScreen
{
    public enum Managers
    {
        VSM_RallyScreen_States
    }

    public enum VSM_RallyScreen_States
    {
        Attacker,
        Defender
    }
}
