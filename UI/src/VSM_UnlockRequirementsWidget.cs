/// <summary>
/// One manager switching between locked and unlocked requirements.
/// </summary>
public static class VSM_UnlockRequirementsWidget
{
    public enum Managers
    {
        VSM_UnlockRequirementsWidget_State
    }

    public enum VSM_UnlockRequirementsWidget_State
    {
        Locked,
        Unlocked
    }
}
