/// <summary>
/// Holds state enums for five bunker screen managers, each value prefixed State_, plus a Managers
/// enum naming them.
/// </summary>
public static class VSM_BunkerScreen
{
    public enum VSM_BunkerScreen_Manager                 {State_Bunker_Fleets, State_Bunker_Resources}
    public enum VSM_Bunker_UnitsSelectionPanel_Manager   {State_UnitsSelectionPanel_Shown, State_UnitsSelectionPanel_Hidden}
    public enum VSM_Bunker_UnitsSelectionPanelInternal_Manager {State_UnitsSelection_ToBunker, State_UnitsSelection_ToOrbit}
    public enum VSM_BunkerScreen_UnitSelectionScroller_Manager {State_Scroller_Expanded, State_Scroller_Collapsed}
    /// <summary>
    /// Unlike the other bunker enums, this one has a third state, State_HideAll, besides showing
    /// fleets or resources.
    /// </summary>
    public enum VSM_BunkerScreen_BottomPanelsManager            {State_ShowFleets, State_ShowResources, State_HideAll}
    /// <summary>
    /// Values repeat the enum names above in declaration order, from 0 for VSM_BunkerScreen_Manager
    /// to 4 for VSM_BunkerScreen_BottomPanelsManager.
    /// </summary>
    public enum Managers {VSM_BunkerScreen_Manager, VSM_Bunker_UnitsSelectionPanel_Manager,VSM_Bunker_UnitsSelectionPanelInternal_Manager,VSM_BunkerScreen_UnitSelectionScroller_Manager,VSM_BunkerScreen_BottomPanelsManager}
}
