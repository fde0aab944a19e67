/*
 * Adds no members; it is a separately named ViewStateControllerWithPresetup that caches state
 * switches requested before Init.
 */
namespace UI.NScreens.LeagueSystemScreen
{
    public class ViewStateControllerLeagueSystemLists : ViewStateControllerWithPresetup
    {
        
    }
}
