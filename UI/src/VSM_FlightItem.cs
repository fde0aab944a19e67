/// <summary>
/// Each Managers member shares its name with a nested enum, here flight side and flight status.
/// </summary>
public static class VSM_FlightItem
{
	public enum Managers
	{
		VSM_FlightItem_Side,
		VSM_FlightItem_Status
	}

	public enum VSM_FlightItem_Status
	{
		ToTarget,
		ToHome
	}

	public enum VSM_FlightItem_Side
	{
		Ally,
		Enemy
	}
}
