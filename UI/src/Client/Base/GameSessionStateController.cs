/*
 * Tracks the client's session with the game server as a SessionState and sends the two handshake
 * messages. Callers move the state to Connecting or Reconnecting. ConnectAndVerify then sends the
 * data built by GetConnectionData and sets Verifying, and a positive reply moves the state to
 * Verified. InvokeClientUserReady then reports the user ready and sets Ready on success. State
 * changes that depend on a reply happen inside the reply callbacks, so they take effect only when
 * the server answers.
 */
using System;
using System.Linq;
using ConnectionManager.Persistent.Common;
using Core;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Params;
using SA.Shared.Protocol;
using Protocol = SA.Shared.Protocol.Protocol;
using ClientToGameProtocol = SA.Shared.Protocol.ClientToGameProtocol;

namespace Client.Base
{
    /// <summary>
    /// The session on the game server: builds the connection data, verifies the client
    /// (ClientConnectAndVerify) and tells the server when the user is ready (ClientUserReady).
    /// It tracks where the session stands.
    /// </summary>
    public class GameSessionStateController
    {
        /// <summary>
        /// Only the constructor sets Disconnected; no method of this class sets it again.
        /// </summary>
        public enum SessionState
        {
            Disconnected,
            Connecting,
            Verifying,
            Verified,
            Reconnecting,
            Ready
        }

        private readonly INetClient _netClient;

        public GameSessionStateController(INetClient netClient)
        {
            _netClient = netClient;
            State = SessionState.Disconnected;
        }

        public SessionState State { get; private set; }

        public void OnConnecting()
        {
            State = SessionState.Connecting;
        }

        public void OnReconnecting()
        {
            State = SessionState.Reconnecting;
        }

        /// <summary>
        /// What the client tells the server on connect and reconnect: the master token, its
        /// versions, the params it holds, the installation and the social identities.
        /// </summary>
        public static ConnectionData GetConnectionData()
        {
            var app = MainApplication.Instance;
            var socialNetwork = app.MainSocialNetworks.GetPrimaryNetwork();
            // The user name is null when there is no primary network or when it is not logged in.
            var userName = socialNetwork != null && socialNetwork.LoggedIn ? socialNetwork.UserName : null;
            var localFiles = app.ParamsLoader.LocalFiles;
            // Files without ParamFileInfo are skipped. When LocalFiles is null, an empty array is
            // sent instead of null.
            var paramsInfo = localFiles != null
                ? localFiles.Where(file => file != null && file.ParamFileInfo != null).Select(file => file.ParamFileInfo).ToArray()
                : new ParamsTransferInfo[0];

            return new ConnectionData(
                app.ConnectionInfos.Token,
                app.ApplicationSettings.SharedLogicVersion,
                Protocol.GameProtocolVersion,
                userName,
                paramsInfo,
                app.GetInstallationData(),
                app.SystemInfoProvider.GetNetworkIdentities(),
                app.Preferences.AvatarUrl);
        }

        public void ConnectAndVerify(Action<DataResult<VerificationResult>> callback)
        {
            // Set before sending, so State reads Verifying while the reply is pending; a failed or
            // negative reply leaves it there.
            State = SessionState.Verifying;
            var message = new ClientToGameProtocol.ClientConnectAndVerify
            {
                ConnectionData = GetConnectionData()
            };

            _netClient.Protocol.Get<Protocol.ClientConnectAndVerify>().Invoke(message.MessagePackSerialize(), data =>
            {
                var result = data.MessagePackDeserializeDataResult<VerificationResult>();
                // Verified needs all three conditions: no failure, a non-null result object, and
                // its Result flag set to true.
                if (!result.Failure && result.Data != null && result.Data.Result)
                {
                    State = SessionState.Verified;
                }

                // The caller's callback runs on every reply, success or not, after State has been
                // updated; a null callback is allowed.
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// Tells the server the user is loaded (or resumed, on reconnect) and which reports the
        /// client already holds.
        /// </summary>
        public void InvokeClientUserReady(bool reconnect, Action<VoidResult> callback = null)
        {
            // Without a GameClient instance or report store, the server is told that the last
            // report number is 0.
            var reportStore = GameClient.Instance != null ? GameClient.Instance.ReportStore : null;
            var message = new ClientToGameProtocol.ClientUserReady
            {
                LastReportNumber = reportStore != null ? reportStore.LastNumber : 0,
                Reconnect = reconnect
            };

            _netClient.Protocol.Get<Protocol.ClientUserReady>().Invoke(message.MessagePackSerialize(), data =>
            {
                var result = data.MessagePackDeserialize<VoidResult>();
                // Ready is set only on success; otherwise State stays as it was before.
                if (result.Success)
                {
                    State = SessionState.Ready;
                }

                if (callback != null)
                {
                    callback(result);
                }
            });
        }
    }
}
