/// <summary>
/// Three managers for a rally slot, for slot state, owner and fleet readiness, each paired with a
/// nested enum of the same name.
/// </summary>
public static class VSM_RallySlotItem
{
	public enum Managers
	{
		VSM_RallySlotItem_SlotState,
		VSM_RallySlotItem_Owner,
		VSM_RallySlotItem_Fleet
	}

	public enum VSM_RallySlotItem_SlotState
	{
		HasUser,
		Empty,
		Buy
	}

	public enum VSM_RallySlotItem_Owner
	{
		Ally,
		Enemy,
		CurrentUser
	}

	public enum VSM_RallySlotItem_Fleet
	{
		Ready,
		Prepare,
		InFlight,
		NoInfo
	}
}
