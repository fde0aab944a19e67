/*
 * Fetches the player's own league user or league corporation from the game server and keeps the
 * result with a loaded flag. Each load clears the old value and flag, stores the caller's callback
 * and sends the request. The private handler then sets the flag and value and calls the callback
 * if one is still stored. Dispose only drops the callbacks.
 */
using System;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;

namespace UI.NScreens.LeaguesSystem
{
    public class LeagueEntityProvider
    {
        private Action<LeagueUser> _userLoadedCallback;
        private Action<LeagueCorporation> _corporationLoadedCallback;

        public LeagueUser User { get; private set; }
        public LeagueCorporation Corporation { get; private set; }
        public bool UserLoaded { get; private set; }
        public bool CorporationLoaded { get; private set; }

        /// <summary>
        /// A second call before the reply replaces the callback, so an earlier reply is handed to
        /// the newest callback.
        /// </summary>
        public void LoadUser(Action<LeagueUser> onUserLoaded)
        {
            _userLoadedCallback = onUserLoaded;
            UserLoaded = false;
            User = null;
            var userId = GameClient.Instance.User.Id;
            GameClient.Instance.Commander.GetLeagueUser(userId, OnUserLoaded);
        }

        public void LoadCorporation(Action<LeagueCorporation> onCorporationLoaded)
        {
            CorporationLoaded = false;
            Corporation = null;
            _corporationLoadedCallback = onCorporationLoaded;

            // Outside a corporation, no request is sent and the load completes with null inside
            // this call.
            if (GameClient.Instance.User.Corporations.InCorporation)
            {
                var corporationId = GameClient.Instance.CorporationSystem.GetCurrentCorporation().CorporationId;
                GameClient.Instance.Commander.GetLeagueCorporation(corporationId, OnCorporationLoaded);
            }
            else
            {
                OnCorporationLoaded(null);
            }
        }

        public void Dispose()
        {
            _userLoadedCallback = null;
            _corporationLoadedCallback = null;
        }

        /// <summary>
        /// The flag is set even for a null reply, so UserLoaded means the request finished, not
        /// that a user exists.
        /// </summary>
        private void OnUserLoaded(LeagueUser user)
        {
            UserLoaded = true;
            User = user;
            if (_userLoadedCallback != null) _userLoadedCallback(user);
        }

        private void OnCorporationLoaded(LeagueCorporation corporation)
        {
            CorporationLoaded = true;
            Corporation = corporation;
            if (_corporationLoadedCallback != null) _corporationLoadedCallback(corporation);
        }
    }
}
