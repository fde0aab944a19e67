/*
 * Setters choose whether to request an auth code, an email or an id token, and set the client id,
 * account, scopes and popups. FetchTokens takes a completion callback, NeedsToRun reports a bool,
 * and the getters return strings.
 */
using System;

namespace GooglePlayGames
{
    internal interface TokenClient
    {
        string GetEmail();

        string GetAuthCode();

        string GetIdToken();

        void Signout();

        void SetRequestAuthCode(bool flag, bool forceRefresh);

        void SetRequestEmail(bool flag);

        void SetRequestIdToken(bool flag);

        void SetWebClientId(string webClientId);

        void SetAccountName(string accountName);

        void AddOauthScopes(string[] scopes);

        void SetHidePopups(bool flag);

        bool NeedsToRun();

        void FetchTokens(Action callback);
    }
}
