public static class VSM_Prefab_MapObject
{
    public enum VSM_Prefab_MapObject_Type {Planet_Mine,Planet_Ally,Enemy,Neutral,Planet_Mine_Agressor,Planet_Agressor,NPCRss_Metal,NPCRSS_Polymer,NPCRSS_Antimatter,OtherPlayerHomeBase,HostilePlayerHomeBase,OtherGalaxy,OtherGalaxyBonus,HostileGalaxy}
    public enum VSM_Prefab_MapObject_Size {Planet_Full,Planet_Medium,Planet_Short,Pirate_Full,Pirate_Medium,Pirate_Short}
    public enum VSM_Prefab_MapObject_Shield {Inactive,Active}
    public enum VSM_Prefab_MapObject_Stargate {Inactive,Active}
    public enum VSM_Prefab_MapObject_Visible {Inactive,Active}
    /// <summary>
    /// Each Managers member has the same name as one of the state enums above.
    /// </summary>
    public enum Managers {VSM_Prefab_MapObject_Type,VSM_Prefab_MapObject_Size,VSM_Prefab_MapObject_Shield,VSM_Prefab_MapObject_Stargate,VSM_Prefab_MapObject_Visible}
}
