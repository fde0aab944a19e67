/// <summary>
/// One manager switching between user and corporation leagues.
/// </summary>
public static class VSM_LeagueLists
{
	public enum Managers
	{
		VSM_LeagueLists_LeagueSystem
	}

	public enum VSM_LeagueLists_LeagueSystem
	{
		UserLeagues,
		CorporationLeagues
	}
}
