/// <summary>
/// Visible or Hidden state for the damage stats widget, and its manager name.
/// </summary>
public static class VSM_DamageStatsWidget
{
    public enum VSM_DamageStatsWidget_Manager {Visible,Hidden}
    public enum Managers {VSM_DamageStatsWidget_Manager}
}
