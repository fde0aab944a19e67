/// <summary>
/// Default or Selected state for a member list item, and its manager.
/// </summary>
public static class VSM_CorporationMemberListItem
{
    public enum Selection {Default,Selected}
    public enum Managers  {Selection}
}
