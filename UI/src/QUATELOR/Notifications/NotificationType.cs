/*
 * Names notification kinds; None, value 0, is the default.
 */
namespace QUATELOR.Notifications
{
    public enum NotificationType
    {
        None,
        Loading,
        ConnectionProblem
    }
}
