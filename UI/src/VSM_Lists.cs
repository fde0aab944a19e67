/// <summary>
/// One ratings manager: top players, top corporations, or Hidden.
/// </summary>
public static class VSM_Lists
{
	public enum Managers
	{
		VSM_Lists_RatingsManager
	}

	public enum VSM_Lists_RatingsManager
	{
		PlayersTop,
		CorporationsTop,
		Hidden
	}
}
