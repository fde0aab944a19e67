/// <summary>
/// Three battle result reward item states, two positive and one negative, plus their manager.
/// </summary>
public static class VSM_ContainerRewardMetal
{
    public enum VSM_BattleResultNotificationRewardItem {RewardStatePositiveVictory,RewardStatePositiveDefeat,RewardStateNegative}
    public enum Managers {VSM_BattleResultNotificationRewardItem}
}
