/// <summary>
/// One manager switching the premium button between enabled and disabled.
/// </summary>
public static class VSM_Prefab_ButtonPremium
{
    public enum Managers
    {
        VSM_Prefab_ButtonPremium_Manager
    }

    public enum VSM_Prefab_ButtonPremium_Manager
    {
        PremiumButtonEnabled,
        PremiumButtonDisabled
    }
}
