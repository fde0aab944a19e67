/*
 * Lists prediction states in two groups named in Managers, report status and quality. Each group's
 * name matches the nested enum that holds its states.
 */
namespace QUATELOR.Common.NAnimation.Generated
{
    public static class SM_Prediction
    {
        public enum Managers
        {
            SM_ReportStatus,
            SM_Quality
        }
        
        /// <summary>
        /// Quality runs from Worst, value 0, to Good, value 3.
        /// </summary>
        public enum SM_Quality
        {
            Worst,
            Bad,
            Normal,
            Good
        }
        
        public enum SM_ReportStatus
        {
            Expired,
            Old,
            New,
            Spying
        }
    }
}
