public static class VSM_NotificationCustomEventPointsReceived
{
	public enum Managers
	{
		EventTypeAndTitle_EventOwner
	}

	/// <summary>
	/// Personal is 0; None (no league, so no owner) comes last.
	/// </summary>
	public enum EventTypeAndTitle_EventOwner
	{
		Personal,
		Corporate,
		Special,
		None,
	}
}
