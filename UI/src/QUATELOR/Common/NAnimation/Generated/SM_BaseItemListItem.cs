/*
 * Lists the button states of a base item list item. Managers names the single state group,
 * SM_Buttons, which is also the name of its nested enum.
 */
namespace QUATELOR.Common.NAnimation.Generated
{
    public static class SM_BaseItemListItem
    {
        public enum Managers
        {
            SM_Buttons
        }
        
        public enum SM_Buttons
        {
            Buy,
            BuyOrUse,
            Use,
            NotUsable,
            BuyNotUsable,
            BuyAndUseNow
        }
    }
}
