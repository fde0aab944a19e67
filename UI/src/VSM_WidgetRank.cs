/// <summary>
/// One rank manager with Blue, Silver and Gold states.
/// </summary>
public static class VSM_WidgetRank
{
    public enum Managers
    {
        VSM_RankWidget
    }

    public enum VSM_RankWidget
    {
        Blue,
        Silver,
        Gold
    }
}
