public static class VSM_NotificationCustomEventPointsReceived
{
	public enum Managers
	{
		EventTypeAndTitle_EventOwner
	}

	/// <summary>
	/// Personal is 0, and the trailing comma after Special has no effect on values.
	/// </summary>
	public enum EventTypeAndTitle_EventOwner
	{
		Personal,
		Corporate,
		Special,
	}
}
