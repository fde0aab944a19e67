/// <summary>
/// Names two managers in Managers and gives each a matching enum whose states are Visible and
/// Hidden.
/// </summary>
public static class VSM_Widgets
{
    public enum Managers
    {
        VSM_LeagueWidgets_ScrollToTop,
        VSM_LeagueWidgets_LeagueInfo
    }

    public enum VSM_LeagueWidgets_ScrollToTop
    {
        Visible,
        Hidden
    }

    public enum VSM_LeagueWidgets_LeagueInfo
    {
        Visible,
        Hidden
    }
}
