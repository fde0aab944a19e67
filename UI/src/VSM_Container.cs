/// <summary>
/// Six shop list item states for one manager, plus a Managers enum naming that manager.
/// </summary>
public static class VSM_Container
{
    public enum VSM_Manager_ShopListItem {State_ShopListItem_Buy, State_ShopListItem_BuyOrUse, State_ShopListItem_Use, State_ShopListItem_NotUsable,State_ShopListItem_BuyNotUsable,State_ShopListItem_BuyAndUseNow}
    public enum Managers {VSM_Manager_ShopListItem}
}
