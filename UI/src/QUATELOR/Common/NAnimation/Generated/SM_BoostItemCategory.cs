/*
 * Lists boost category activation states. Managers names one group, SM_Activation, with the states
 * Standby and Active.
 */
namespace QUATELOR.Common.NAnimation.Generated
{
    public static class SM_BoostItemCategory
    {
        public enum Managers
        {
            SM_Activation
        }
        
        public enum SM_Activation
        {
            Standby,
            Active
        }
    }
}
