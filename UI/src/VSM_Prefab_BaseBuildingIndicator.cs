/// <summary>
/// Four managers for a building indicator: progress bar visibility, status, type and circle
/// rotation, each paired with a nested enum of the same name, though the nested enums are declared
/// in a different order from Managers.
/// </summary>
public static class VSM_Prefab_BaseBuildingIndicator
{
    public enum Managers
    {
        VSM_Prefab_BaseBuildingIndicator_ProgressBar,
        VSM_Prefab_BaseBuildingIndicator_Status,
        VSM_Prefab_BaseBuildingIndicator_Type,
        VSM_Prefab_BaseBuildingIndicator_CircleRotation,
    }

    public enum VSM_Prefab_BaseBuildingIndicator_ProgressBar
    {
        Shown,
        Hidden
    }

    public enum VSM_Prefab_BaseBuildingIndicator_Status
    {
        Process,
        Ready,
        Idle,
        /// <summary>
        /// None is last at 3, so the default status value 0 is Process.
        /// </summary>
        None
    }

    public enum VSM_Prefab_BaseBuildingIndicator_CircleRotation
    {
        NoProcess,
        ActiveProcess
    }

    public enum VSM_Prefab_BaseBuildingIndicator_Type
    {
        Production,
        Technology,
        Upgrade,
        TWC,
        /// <summary>
        /// This Idle is a type value, separate from the Idle status above.
        /// </summary>
        Idle
    }
}
