/// <summary>
/// Two managers for a report list item: its report type and its read status.
/// </summary>
public static class VSM_ReportsListItem
{
    public enum Managers
    {
        VSM_ReportsListItem_ReportType,
        VSM_ReportsListItem_ReadStatus
    }

    public enum VSM_ReportsListItem_ReportType
    {
        /// <summary>
        /// The same six outcomes as VSM_ReportTitle, but Espionage comes first here, so AttackWin
        /// is 1 here and 0 there.
        /// </summary>
        Espionage,
        AttackWin,
        AttackFail,
        DefenceWin,
        DefenceFail,
        EnemySpyDetected
    }

    public enum VSM_ReportsListItem_ReadStatus
    {
        Read,
        Unread
    }
}
