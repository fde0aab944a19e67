/*
 * Lists context-use list item button states, BuyUse and Use, under the single group named in
 * Managers.
 */
namespace QUATELOR.Common.NAnimation.Generated
{
    public static class SM_ContextUseListItem
    {
        public enum Managers
        {
            SM_Buttons
        }
        
        public enum SM_Buttons
        {
            BuyUse,
            Use
        }
    }
}
