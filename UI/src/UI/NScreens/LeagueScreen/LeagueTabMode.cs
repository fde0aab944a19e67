/*
 * Names the league screen tabs: System and Details.
 */
namespace UI.NScreens.LeagueScreen
{
    public enum LeagueTabMode
    {
        System,
        Details
    }
}
