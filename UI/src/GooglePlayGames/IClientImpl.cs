/*
 * Platform-specific client hooks that build a platform configuration and a token client, and fetch
 * player stats through a callback that receives a status code.
 */
using System;

using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
    }
}
