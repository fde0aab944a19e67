/*
 * Lists report read states with explicit values from 0 to 2; Unread is the default.
 */
namespace SA.Shared.Client
{
    public enum ClientReportStatus
    {
        Unread     = 0,
        SeenInList = 1,
        Read       = 2
    }
}
