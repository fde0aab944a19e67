/// <summary>
/// Two managers: a recommended list versus a search by name, and whether a reward is shown.
/// </summary>
public static class VSM_RecommendedCorporationsVSM
{
	public enum Managers
	{
        VSM_RecommendedCorporations,
		VSM_RecommendedCorporations_ShowReward
	}

    public enum VSM_RecommendedCorporations
    {
        Recommended,
        FindByName
    }

    public enum VSM_RecommendedCorporations_ShowReward
    {
        Reward,
        NoReward
    }
}
