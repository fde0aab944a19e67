/*
 * Lists notification text colour states, Blue, Green and Red, under the single group named in
 * Managers.
 */
namespace QUATELOR.Common.NAnimation.Generated
{
    public static class SM_Prefab_NotificationText
    {
        public enum Managers
        {
            SM_Color
        }
        
        public enum SM_Color
        {
            Blue,
            Green,
            Red
        }
    }
}
