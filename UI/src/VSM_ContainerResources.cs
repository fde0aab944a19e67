/// <summary>
/// Visible or Hidden state for shipyard resources, with one Managers value naming it.
/// </summary>
public static class VSM_ContainerResources
{
    public enum VSM_ContainerShipyardResources {Visible, Hidden}
    public enum Managers {VSM_ContainerShipyardResources}
}
