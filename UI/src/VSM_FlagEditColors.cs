/// <summary>
/// Main selection state and which flag color is being edited, with both manager names.
/// </summary>
public static class VSM_FlagEditColors
{
    public enum FlagEditColorsMain { Default, Selection }
    public enum FlagEditColorsColor { First, Second, Background }
    public enum Managers { FlagEditColorsMain, FlagEditColorsColor }
}
