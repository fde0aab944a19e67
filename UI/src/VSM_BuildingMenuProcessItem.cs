/// <summary>
/// Holds three state enums and a Managers enum naming them. Managers lists SlotType first, so its
/// numbering differs from the declaration order.
/// </summary>
public static class VSM_BuildingMenuProcessItem
{
    public enum BuildingMenuProcessItem_Icon    {Production,Research,Upgrade,Twc,Idle}
    public enum BuildingMenuProcessItem_Process {Idle,Process,Free}
    public enum BuildingMenuProcessItem_SlotType {Default,Boost,Free,BoostFree}
    public enum Managers {BuildingMenuProcessItem_SlotType,BuildingMenuProcessItem_Icon,BuildingMenuProcessItem_Process}
}
