/*
 * Connects to the game server at the address the master login stored under the game server type,
 * sending the received user id, and marks the task successful when the client raises its
 * connect-finished event.
 */
using Core;
using Core.Network.ConnectionSettings;
using Core.SceneLoader.TaskManager;
using UnityEngine;
using Client.Utilities.EventArgs;
using Core.Storage;
using SA.Common.Resources;
using SA.Common.SharedProviders.Reporter;

namespace Login.Tasks
{
    public class LoginTaskConnectToGameServer : BaseConnectTaskWithResult
    {
        #region Methods

        public override void Enter()
        {
            base.Enter();
            // Subscribes before connecting so a completion raised during the connect call is not
            // missed; Exit removes the handler.
            GameClient.Instance.OnConnectFinished += ConnectFinished;
            ConnectionInfo info = MainApplication.Instance.ConnectionInfos.Infos[GameSettings.ApplicationSettings.ServerType.Game];
            // The address is host and port joined by a colon, so a host of example and port 7000
            // gives example:7000; the stored schema is not used here.
            string address = info.Host + ":" + info.Port;
            
            Debug.LogFormat("Connecting to GameServer {0}", address);
            GameClient.Instance.ConnectToServer(address, MainApplication.Instance.ConnectionInfos.ReceivedUserId.ToString());
        }

        public override void Exit()
        {
            base.Exit();
            GameClient.Instance.OnConnectFinished -= ConnectFinished;
        }

        /// <summary>
        /// Any finished event counts as success, since the event args are not inspected.
        /// </summary>
        private void ConnectFinished(ConnectFinishedEventArgs args)
        {
            Result = TaskExecuteResult.Succeded;
            SharedActionsReporter.Instance.Get().ReportMajor(ReportedUserActionType.GameConnect);
        }
        #endregion
    }
}
