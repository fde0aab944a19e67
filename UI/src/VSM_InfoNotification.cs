/// <summary>
/// One manager choosing a blue, green or red info notification.
/// </summary>
public static class VSM_InfoNotification
{
	public enum Managers
	{
		InfoNotificationType
	}

	public enum InfoNotificationType
	{
		InfoNotificationType_Blue,
		InfoNotificationType_Green,
		InfoNotificationType_Red
	}
}
