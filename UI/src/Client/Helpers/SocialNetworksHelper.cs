/*
 * Builds avatar image links for each login type and keeps the user's stored avatar link in step
 * with the current login. SetAvatar gets a link from the network-aware overload, which reads the
 * logged-in user id and passes it to the id-based overload. A command is sent only when that link
 * differs from the user's current one, and its callback writes the new link to both the user and
 * saved preferences. GetRank turns a score into a league name.
 */
using System;
using System.Linq;
using Core;
using Core.SocialNetworks;
using Core.Versioning;
using GooglePlayGames;
using SA.Common.Versioning;
using SA.Shared.Logic.Parameters;
using UnityEngine;

namespace Client.Helpers
{
    public static class SocialNetworksHelper
    {
        /// <summary>
        /// The id fills the first placeholder and the width and height arguments fill the other
        /// two.
        /// </summary>
        private const string FB_URL = @"https://graph.facebook.com/{0}/picture?type=square&height={1}&width={2}";
        /// <summary>
        /// The size arguments form the start of the path and the id ends it.
        /// </summary>
        private const string RANDOM_URL = @"http://placeimg.com/{1}/{2}/any/{0}.png";

        /// <summary>
        /// The primary network, or null. It is non-null only when that network is Facebook, the
        /// Facebook-login feature is available, and the network is both inited and logged in.
        /// </summary>
        public static ISocialNetwork LoggedInFacebookNetwork
        {
            get
            {

                var primaryNetwork = MainApplication.Instance.MainSocialNetworks.GetPrimaryNetwork();
                var enabled = MainApplication.Instance.MainVersioning.CheckIfAvailable(MainVersioning.Functionality.FacebookLogin);

                // All five conditions must hold together, so a Facebook network that is inited but
                // logged out, or a disabled Facebook-login feature, also yields null.
                if (primaryNetwork != null && (primaryNetwork.Type == AuthenticationType.FB && enabled && primaryNetwork.Inited && primaryNetwork.LoggedIn))
                {
                    return primaryNetwork;
                }

                return null;
            }
        }

        public static string GetSocialAvatarLink(AuthenticationType type, string socialId, int width = 65, int height = 65)
        {
            string url = Convert.ToString(socialId);

            switch (type)
            {
                case AuthenticationType.FB:
                    url = string.Format(FB_URL, socialId, width, height);
                    break;
                case AuthenticationType.GP:
                    // Google Play ignores socialId and the size and uses the current local user's
                    // avatar, or an empty string when Social.localUser is not a
                    // PlayGamesLocalUser.
                    var profile = Social.localUser as PlayGamesLocalUser;

                    url = profile != null ? profile.AvatarURL : string.Empty;
                    break;
                case AuthenticationType.QuickGuest:
                // QuickGuest and GC types never have an avatar link.
                case AuthenticationType.GC:
                    url = string.Empty;
                    break;
                default:
                    // Any other type gets a placeholder-image link built from the id and the size.
                    url = string.Format(RANDOM_URL, socialId, width, height);
                    break;
            }

            return url;
        }

        public static string GetSocialAvatarLink(AuthenticationType type, int width = 65, int height = 65)
        {
            var network = MainApplication.Instance.MainSocialNetworks.GetNetwork(type);
            string id = string.Empty;

            // A missing, uninited or logged-out network leaves the id empty, and for FB an empty
            // id still produces a link, just with an empty id segment.
            if (network != null && network.Inited && network.LoggedIn)
            {
                id = network.UserId;
            }

            return GetSocialAvatarLink(type, id, width, height);
        }

        public static string GetRank(long score)
        {
           // A league matches only when the score lies strictly between its MinPower and MaxPower,
           // so a score equal to a bound, or outside every range, falls back to "Blue".
           UserLeagueParam state = LeaguesParams.Instance.UserLeagues.FirstOrDefault(z =>z.MinPower < score && z.MaxPower > score);

            return state != null ? state.LeagueName:"Blue";
        }

        public static void SetAvatar(AuthenticationType type)
        {
            var avatarUrl = GetSocialAvatarLink(type);

            // Comparing first skips the server command when the stored link already matches,
            // including when both are empty.
            if (GameClient.Instance.User.AvatarUrl != avatarUrl)
            {
                GameClient.Instance.Commander.SetAvatarUrl(avatarUrl,OnAvatarUrlChanged);
            }
        }

        private static void OnAvatarUrlChanged(string avatarUrl)
        {
            // The callback runs after the command completes, so each singleton and the user are
            // checked again before writing, and a null link leaves both the user and the
            // preferences unchanged.
            if (GameClient.Instance != null && GameClient.Instance.User != null && MainApplication.Instance != null && MainApplication.Instance.Preferences != null)
            {
                if (avatarUrl != null)
                {
                    GameClient.Instance.User.AvatarUrl = avatarUrl;
                    MainApplication.Instance.Preferences.AvatarUrl = avatarUrl;
                }
            }
        }
    }

}
