/// <summary>
/// Two managers: total count versus unit details, and whether the preset panel is visible.
/// </summary>
public static class VSM_SendFleetScreen
{
	public enum Managers
	{
		VSM_SendFleetScreen_States,
		VSM_SendFleetScreen_Presets
	}

	public enum VSM_SendFleetScreen_States
	{
		TotalCount,
		UnitDetails
	}

	public enum VSM_SendFleetScreen_Presets
	{
		Visible,
		Hidden
	}
}
