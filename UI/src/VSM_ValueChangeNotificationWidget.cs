/// <summary>
/// Two managers: Sign, with negative and positive values plus local-map variants, and Icon, either
/// none or custom.
/// </summary>
public static class VSM_ValueChangeNotificationWidget
{
    public enum Managers
    {
        Sign,
        Icon
    }

    public enum Sign
    {
        Negative,
        Positive,
        NegativeLocalMap,
        PositiveLocalMap
    }

    public enum Icon
    {
        NoIcon,
        CustomIcon
    }
}
