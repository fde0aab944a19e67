/// <summary>
/// One manager that switches the blue labelled button between its enabled and disabled states.
/// </summary>
public static class VSM_Prefab_ButtonBlueWithLabel_V2
{
    public enum Managers
    {
        VSM_Prefab_ButtonBlueWithLabel_V2_Manager
    }

    public enum VSM_Prefab_ButtonBlueWithLabel_V2_Manager
    {
        State_ButtonBlue_Enabled,
        State_ButtonBlue_Disabled
    }
}
