/// <summary>
/// Five managers for a map object prefab, for type, size, shield, stargate and visibility, each
/// paired with a nested enum of the same name.
/// </summary>
public static class VSM_Prefab_MapObject
{
	public enum Managers
	{
		VSM_Prefab_MapObject_Type,
		VSM_Prefab_MapObject_Size,
		VSM_Prefab_MapObject_Shield,
		VSM_Prefab_MapObject_Stargate,
		VSM_Prefab_MapObject_Visible
	}

	/// <summary>
	/// Fourteen type states, numbered implicitly from Planet_Mine as 0 to HostileGalaxy as 13.
	/// </summary>
	public enum VSM_Prefab_MapObject_Type
	{
		Planet_Mine,
		Planet_Ally,
		Enemy,
		Neutral,
		NPCRss_Metal,
		NPCRSS_Polymer,
		NPCRSS_Antimatter,
		Planet_Mine_Agressor,
		Planet_Agressor,
		OtherPlayerHomeBase,
		HostilePlayerHomeBase,
		OtherGalaxy,
		OtherGalaxyBonus,
		HostileGalaxy
	}

	/// <summary>
	/// Planet sizes take values 0 to 2 and pirate sizes 3 to 5, in the same short, medium and full
	/// order.
	/// </summary>
	public enum VSM_Prefab_MapObject_Size
	{
		Planet_Short,
		Planet_Medium,
		Planet_Full,
		Pirate_Short,
		Pirate_Medium,
		Pirate_Full
	}

	public enum VSM_Prefab_MapObject_Shield
	{
		/// <summary>
		/// On is 0 here and in the two on/off enums below, so On is the default.
		/// </summary>
		On,
		Off
	}

	public enum VSM_Prefab_MapObject_Stargate
	{
		On,
		Off
	}

	public enum VSM_Prefab_MapObject_Visible
	{
		On,
		Off
	}
}
