/// <summary>
/// Holds three two-valued enums for a battle result notification, covering result, losses and
/// reward, with Managers naming each in that order.
/// </summary>
public static class VSM_ContainerViewStateManager
{
    public enum VSM_BattleResultNotificationResult        {Victory, Defeat}
    public enum VSM_BattleResultNotificationLosses        {Losses, NoLosses}
    /// <summary>
    /// NoReward is listed first, so its default value is NoReward, whereas the default for the
    /// losses enum is Losses.
    /// </summary>
    public enum VSM_BattleResultNotificationReward        {NoReward, Reward}
    public enum Managers                                  {VSM_BattleResultNotificationResult, VSM_BattleResultNotificationLosses, VSM_BattleResultNotificationReward}
}
