/// <summary>
/// One manager with empty and ready-to-repair workshop states.
/// </summary>
public static class VSM_RepairWorkshopContent
{
    public enum Managers
    {
        VSM_RepairWorkshopManager
    }

    public enum VSM_RepairWorkshopManager
    {
        StateWorkshopEmpty,
        StateWorkshopReadyToRepair
    }
}
