/*
 * Checks two client-session paths: that a system request queued on the commander goes out before a
 * forced reconnect disconnects, and that an application pause after a fixed update is counted in
 * the session summary. A test wire stands in for the network client and logs, in order, each
 * system request it carries and each disconnect. The controller, commander and preloader are
 * joined by reflection, and the static instances are torn down in finally for the other tests of
 * the collection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Client.Base;
using ConnectionManager.Persistent.Common;
using Core;
using Core.ErrorHandling;
using Core.SceneLoader;
using SA.Common.SharedProviders.Reporter;
using SA.Shared;
using SA.Shared.Logic.Transferable;
using SA.Shared.Protocol;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    [Collection("Shared logic")]
    public class ForceReconnectTests
    {
        /// <summary>The connection: what the client sends and when it disconnects, in order.</summary>
        private sealed class Wire : TestWire, INetClient
        {
            /// <summary>
            /// Entries are appended in the order the client acts, which is what the first test
            /// compares.
            /// </summary>
            public readonly List<string> Log = new List<string>();

            /// <summary>
            /// Only the RequestSystemAction protocol is provided; each call decodes the request and
            /// logs its type, so any other protocol the client asks for comes back null.
            /// </summary>
            public override T Get<T>() => typeof(T) != typeof(Protocol.RequestSystemAction) ? null : new Protocol.RequestSystemAction(data =>
                Log.Add("RequestSystemAction " + data.MessagePackDeserialize<ClientToGameProtocol.RequestSystemAction>().Type)) as T;

            /// <summary>
            /// Subscriptions are ignored and the status is fixed at Connected, so no status change
            /// can interrupt the test.
            /// </summary>
            public event Action<NetClientStatus> StatusChanged { add { } remove { } }
            public NetClientStatus Status => NetClientStatus.Connected;
            public IProtocolProvider Protocol => this;
            public bool IsReconnecting { get; set; }
            public bool IsForceReconnecting { get; set; }
            public bool ClientValid => true;
            public void ConnectToServer(string address, string clientId) { }
            /// <summary>
            /// The disconnect is only logged, so its place relative to the requests can be checked.
            /// </summary>
            public void Disconnect() => Log.Add("Disconnect");
            public void SetResponseTimeout(float timeoutS) { }
            public void ClearResponseTimeout() { }
            public void SetSchedulerSettings(SchedulerSettings settings) { }
            public void Dispose(bool disposing) { }
        }

        /// <summary>
        /// Sets a member on the given type, trying a field first and then a property, public or
        /// not; a name that is neither makes GetProperty return null and the call throw.
        /// </summary>
        private static void Set(object owner, Type type, string name, object value)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (type.GetField(name, flags) is FieldInfo field) field.SetValue(owner, value);
            else type.GetProperty(name, flags).SetValue(owner, value);
        }

        /// <summary>
        /// A system action queued just before a forced reconnect (the cheats' shield rows) goes out before the
        /// disconnect, so the reconnect's uninit of the commander finds nothing of it left to drop.
        /// </summary>
        [Fact]
        public void ARequestQueuedBeforeAForcedReconnectIsSentBeforeTheDisconnect()
        {
            SharedProtocol.Init();
            MainApplication.Create(null);
            var preloader = new GameObject().AddComponent<PreloaderManager>();
            // The preloader is put in the game scene with all its tasks finished, the state the
            // controller is given before the forced reconnect.
            Set(preloader, typeof(PreloaderManager), "_currentScene", PreloaderManager.GameSceneName);
            Set(preloader, typeof(PreloaderManager), "AllTaskFinished", true);
            MainApplication.Instance.PreloaderManager = preloader;
            var client = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            GameClient.Instance = client;
            var wire = new Wire();
            var commander = new Commander(wire, new GameClientConnectionStatus());
            commander.Open();
            Set(client, typeof(GameClientController), "_netClient", wire);
            Set(client, typeof(GameClientController), "_currentNetClientStatus", NetClientStatus.Connected);
            // The controller uses the same wire and commander that the test holds, so both the
            // request and the disconnect land in one log.
            Set(client, typeof(GameClientController), "Commander", commander);
            try
            {
                // The request is only queued here; the assertion shows that it went out before the
                // disconnect.
                commander.RequestSystemAction(SystemActionType.Shield_Deactivate_One);
                client.ForceReconnect(false);
                // As HandleReconnect does once the new connection answers.
                commander.Uninit();

                // If the request were still queued at the disconnect, the uninit would drop it and
                // only "Disconnect" would be logged.
                Assert.Equal(new[] { "RequestSystemAction Shield_Deactivate_One", "Disconnect" }, wire.Log);
            }
            finally
            {
                GameClient.Instance = null;
                UnityEngine.Object.DestroyImmediate(preloader.gameObject);
                UnityEngine.Object.DestroyImmediate(MainApplication.Instance.gameObject);
            }
        }

        /// <summary>A pause after the first fixed update (a short one, so no soft reload) is counted in the session's summary.</summary>
        [Fact]
        public void APauseAfterTheFirstFixedUpdateIsCounted()
        {
            SharedActionsReporter.Instance.Init(new ClientActionsReporter());
            MainApplication.Create(null);
            try
            {
                // FixedUpdate is called by hand because no engine loop runs; this makes the pause
                // come after the first fixed update.
                typeof(MainApplication).GetMethod("FixedUpdate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(MainApplication.Instance, null);
                // Passing true reports the application as paused.
                MainApplication.Instance.OnApplicationPause(true);

                // The summary is text, so the count is matched as the substring "Session Pauses:
                // 1".
                Assert.Contains("Session Pauses: 1", MainApplication.Instance.State.GetSummary());
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(MainApplication.Instance.gameObject);
            }
        }
    }
}
