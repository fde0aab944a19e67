/*
 * Receives a league update for a given league type.
 */
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens.LeagueScreen
{
    public interface ILeagueNotificationHandler
    {
        void UpdateLeague(LeagueType leagueType);
    }
}
