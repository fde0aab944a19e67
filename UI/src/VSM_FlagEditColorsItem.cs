/// <summary>
/// Default, Selected or NotSelected state for a flag color item, with its manager.
/// </summary>
public static class VSM_FlagEditColorsItem
{
    public enum FlagEditColorsItemMain { Default, Selected, NotSelected }
    public enum Managers { FlagEditColorsItemMain }
}
