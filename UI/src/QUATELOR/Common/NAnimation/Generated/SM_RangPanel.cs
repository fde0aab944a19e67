/*
 * Lists rank panel states, Blue, Silver and Gold, under the single group named in Managers.
 */
namespace QUATELOR.Common.NAnimation.Generated
{
    public static class SM_RangPanel
    {
        public enum Managers
        {
            SM_Rangs
        }
        
        public enum SM_Rangs
        {
            Blue,
            Silver,
            Gold
        }
    }
}
