/// <summary>
/// Two repair workshop states, empty or ready to repair, and their manager name.
/// </summary>
public static class VSM_ContainerContent
{
    public enum VSM_RepairWorkshopManager {StateWorkshopEmpty,StateWorkshopReadyToRepair}
    public enum Managers {VSM_RepairWorkshopManager}
}
