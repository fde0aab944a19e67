/*
 * Builds the client's user map from the stored verification result and succeeds at once inside
 * Enter, with no callback to wait for.
 */
using Client.Base;
using Client.ParamsLoader;
using Client.UserMap;
using Core;
using Core.SceneLoader.TaskManager;
using SA.Common.SharedProviders;
using SA.ParamsManager;
using SA.Resources;
using UnityEngine;
using SA.Shared.Logic.Transferable;

namespace Login.Tasks
{
    public class LoginTaskConnectAndVerifyContinue : BaseConnectTaskWithResult
    {
        #region Methods

        public override void Enter()
        {
            base.Enter();
            // Reads the verification result stored by connect-and-verify, so this task must run
            // after it.
            VerificationResult result = MainApplication.Instance.VerificationResult;
            // The map type from verification picks the embedded chunks behind the map; the map
            // download task reads the same type.
            EmbeddedChunksProvider chunksProvider = new EmbeddedChunksProvider(result.MapType);
            GameClient.Instance.Map = new UserMap(result.MapStatus.SettingsUpdate, result.MapStatus.GalaxyCenter, result.MapStatus.GalaxyRadius, chunksProvider);
            Result = TaskExecuteResult.Succeded;
        }
        #endregion
    }
}
