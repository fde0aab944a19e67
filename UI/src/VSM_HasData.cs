/// <summary>
/// One loss-prediction manager with four states, from Good to Worst.
/// </summary>
public static class VSM_HasData
{
	public enum Managers
	{
		VSM_Prediction_Losses
	}

	public enum VSM_Prediction_Losses
	{
		Good,
		Normal,
		Bad,
		Worst
	}
}
