/// <summary>
/// Normal, Bonus or Vulnerability state for an enemy fleet item, with its manager.
/// </summary>
public static class VSM_EnemyFleetItem
{
    public enum VSM_EnemyFleetItem_Manager {Normal, Bonus, Vulnerability}
    public enum Managers {VSM_EnemyFleetItem_Manager}
}
