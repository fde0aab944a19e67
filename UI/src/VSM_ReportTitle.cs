/// <summary>
/// One manager choosing a report title among attack, defence, espionage and spy-detected outcomes.
/// </summary>
public static class VSM_ReportTitle
{
    public enum Managers
    {
        VSM_ReportTitle_Manager
    }

    public enum VSM_ReportTitle_Manager
    {
        AttackWin,
        AttackFail,
        DefenceWin,
        DefenceFail,
        Espionage,
        EnemySpyDetected
    }
}
