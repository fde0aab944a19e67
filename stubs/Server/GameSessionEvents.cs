// Stand-in for the game's servers: the game session's daily event helpers (beside the event tops
// of GameSessionUsers.cs): the league in which the user, or its corporation in a corporate event,
// takes part in an event.
using System.Linq;
using SA.Shared.Logic.Parameters;

namespace StandInServer
{
    public sealed partial class GameSession
    {
        /// <summary>
        /// The user's league by its power; in a corporate event its corporation's league (0
        /// outside a corporation).
        /// </summary>
        private int EventLeague(EventParams eventParams)
        {
            var user = _account?.GetUser(_world);
            if (user == null)
                return 0;
            if (!eventParams.Corporate)
                return LeaguesParams.Instance.GetUserLeague(user.Power);
            var corporation = _corporations.OfUser(_account.Id);
            return corporation == null ? 0 : MemberInfo(corporation).LeagueId;
        }
    }
}
