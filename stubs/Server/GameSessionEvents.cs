// Stand-in for the game's servers: the game session's daily event helpers (beside the event tops
// of GameSessionUsers.cs): which events the user takes part in, and in which league the user, or
// its corporation in a corporate event, takes part.
using System.Linq;
using SA.Shared.Logic.Parameters;

namespace StandInServer
{
    public sealed partial class GameSession
    {
        /// <summary>
        /// A corporate event counts its corporations: a user outside one takes no part (the client
        /// has no league to show it in).
        /// </summary>
        private bool TakesPart(EventParams eventParams)
        {
            return !eventParams.Corporate || (_account != null && _corporations.OfUser(_account.Id) != null);
        }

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
