/// <summary>
/// One manager switching the right panel on whether a report exists.
/// </summary>
public static class VSM_SendFleetScreen_RightPanel
{
	public enum Managers
	{
		VSM_SendFleet_RightPanel
	}

	public enum VSM_SendFleet_RightPanel
	{
		NoReport,
		HasReport
	}
}
