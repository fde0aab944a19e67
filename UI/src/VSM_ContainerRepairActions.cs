/// <summary>
/// Three workshop repair action states and a Managers enum with their single manager.
/// </summary>
public static class VSM_ContainerRepairActions
{
    public enum VSM_WorkshopRepairActionsManager {StateBeginRepair,StateRepairProcess,StateEmpty}
    public enum Managers {VSM_WorkshopRepairActionsManager}
}
