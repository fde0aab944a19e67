/// <summary>
/// One manager for three detail levels: name only, basic and full.
/// </summary>
public static class VSM_UnitInfoWidget
{
    public enum Managers
    {
        VSM_UnitInfoWidget_Manager
    }

    public enum VSM_UnitInfoWidget_Manager
    {
        NameOnly,
        Basic,
        Full
    }
}
