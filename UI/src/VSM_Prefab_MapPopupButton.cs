/// <summary>
/// Two managers for a map popup button: its common or aggressive style, and its lock state.
/// </summary>
public static class VSM_Prefab_MapPopupButton
{
    public enum Managers
    {
        VSM_MapObjectPopupButton,
        VSM_MapObjectPopupButtonLock
    }

    public enum VSM_MapObjectPopupButton
    {
        Common,
        Aggressive
    }

    public enum VSM_MapObjectPopupButtonLock
    {
        /// <summary>
        /// Five lock states; Normal is 0 and so the default.
        /// </summary>
        Normal,
        Locked,
        Paid,
        NotEnoughResources,
        Report,
    }
}
