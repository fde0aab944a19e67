/*
 * Lists container button states, Buy and Have, under the single group named in Managers.
 */
namespace QUATELOR.Common.NAnimation.Generated
{
    public static class SM_ContainerButtons
    {
        public enum Managers
        {
            SM_Buttons
        }
        
        public enum SM_Buttons
        {
            Buy,
            Have
        }
    }
}
