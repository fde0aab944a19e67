/*
 * Lists prediction prefab report states under one group. Note that the order here differs from
 * SM_Prediction's report status.
 */
namespace QUATELOR.Common.NAnimation.Generated
{
    public static class SM_Prefab_Prediction
    {
        public enum Managers
        {
            SM_ReportStatus
        }
        
        public enum SM_ReportStatus
        {
            Expired,
            Unknown,
            Old,
            New
        }
    }
}
