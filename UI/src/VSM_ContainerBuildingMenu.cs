/// <summary>
/// Building menu function values, ending with None, and a Managers enum naming them.
/// </summary>
public static class VSM_ContainerBuildingMenu
{
    public enum BuildingMenuFunctions {TechDeveloper, UnitManufacturer, TWC, Bunker,CyberPlant,Corporation,MCC,None}
    public enum Managers {BuildingMenuFunctions}
}
