/// <summary>
/// Three managers for a rally list item, for mode, status and enemy info, each paired with a nested
/// enum of the same name.
/// </summary>
public static class VSM_RallyListItem
{
	public enum Managers
	{
		VSM_RallyListItem_Mode,
		VSM_RallyListItem_Status,
		VSM_RallyListItem_EnemyInfo
	}

	public enum VSM_RallyListItem_Status
	{
		Power,
		InFlight,
		Prepare
	}

	public enum VSM_RallyListItem_Mode
	{
		Rally,
		Reinforce
	}

	public enum VSM_RallyListItem_EnemyInfo
	{
		Full,
		InfoOnly,
		More,
		Hidden
	}
}
