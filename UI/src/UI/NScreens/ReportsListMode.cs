/*
 * Names report list modes: players, pirates and notifications.
 */
namespace UI.NScreens
{
    public enum ReportsListMode
    {
        Players,
        Pirates,
        Notifications
    }
}
