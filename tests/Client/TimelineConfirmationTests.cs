/*
 * Builds just enough of a client around a test user to run ClientLocalTimelines against a real
 * Commander: shared protocol, game params, an actions reporter, a MainApplication with default
 * settings, and a GameClientController made without its constructor. The Commander talks to a Wire
 * that answers only the ConfirmTimelineProcessCompleted request and records the timeline id of
 * each one. The test finishes a repair at once, steps the engine loop past the confirmation
 * timeout, lets the commander send, and checks that the server was asked exactly once, with the
 * repair's id. The finally block destroys the singletons so later tests in the collection do not
 * see them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Client.Base;
using Client.Utilities;
using Client.Wrappers.Timelines;
using Core;
using Core.ErrorHandling;
using GameSettings;
using SA.Common.SharedProviders.Reporter;
using SA.Shared;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Protocol;
using Tests.Shared;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// Tests in one xunit collection never run in parallel, which matters here because this test
    /// sets static singletons such as GameClient.Instance and MainApplication.Instance.
    /// </summary>
    [Collection("Shared logic")]
    public class TimelineConfirmationTests
    {
        /// <summary>The connection to the game server: it records the completions the client asks it to confirm.</summary>
        private sealed class Wire : TestWire
        {
            public readonly List<int> Completed = new List<int>();

            /// <summary>
            /// Every request type except ConfirmTimelineProcessCompleted gets null. That one
            /// deserializes its payload, records the TimelineId and calls back at once with a
            /// serialized successful VoidResult, so the answer arrives within the same call.
            /// </summary>
            public override T Get<T>() => typeof(T) != typeof(Protocol.ConfirmTimelineProcessCompleted) ? null : new Protocol.ConfirmTimelineProcessCompleted((data, callback) =>
            {
                Completed.Add(data.MessagePackDeserialize<ClientToGameProtocol.ConfirmTimelineProcessCompleted>().TimelineId);
                callback(VoidResult.CreateSuccess().MessagePackSerialize());
            }) as T;
        }

        /// <summary>
        /// Sets an instance property by reflection, whether public or not, on the runtime type of
        /// owner. It is used for the GameClient properties the test cannot assign directly.
        /// </summary>
        private static void Set(object owner, string name, object value)
        {
            owner.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, value);
        }

        /// <summary>
        /// A repair that the instant speed-up finishes is completed on the client at once; its completion waits for the
        /// server, which the client asks once the confirmation timeout has passed, by the repair's own timeline id.
        /// </summary>
        [Fact]
        public void ARepairFinishedAtOnceIsConfirmedByTheServerByItsTimelineId()
        {
            SharedProtocol.Init();
            TestGame.CreateParams();
            SharedActionsReporter.Instance.Init(new ClientActionsReporter());
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            MainApplication.Create(null);
            MainApplication.Instance.ApplicationSettings = new ApplicationSettings();
            // GetUninitializedObject runs no constructor, so the controller has only the two
            // properties set below.
            GameClient.Instance = (GameClientController)RuntimeHelpers.GetUninitializedObject(typeof(GameClientController));
            Set(GameClient.Instance, "HelperBehaviour", GameClientHelperBehaviour.Create());
            var wire = new Wire();
            var commander = new Commander(wire, new GameClientConnectionStatus());
            commander.Open();
            Set(GameClient.Instance, "Commander", commander);
            var localTimelines = new ClientLocalTimelines();
            localTimelines.Init(user, false);
            try
            {
                user.Warp.AddUnitsToMaintenance(TestGame.Fighters(4));
                Assert.True(user.Run(new StartUnitsRepairingCmd { Units = TestGame.Fighters(4) }).Success);
                var repair = user.Planets.Planet.UnitRepairs.Single();
                // Registers the repair's timeline with the client-side timelines before the
                // speed-up completes it.
                localTimelines.OnRemoteTimelineProcessAdded(repair.TimelineId);
                // Gives the user enough for the instant speed-up; the Success assert below depends
                // on it.
                user.PremiumModule.AddForFree(1000);

                Assert.True(user.Run(new InstantSpeedUpTimelineCommand(repair)).Success);
                // The speed-up completes the repair on the client, but that completion stays
                // unconfirmed until the server has answered.
                Assert.True(localTimelines.TimelineCompletionValidator.IsUnconfirmed(repair.TimelineId));
                // Four steps of 0.25 s make one second, so the loop runs one second past
                // TimelineConfirmationTimeoutS. For example, a timeout of 5 gives 24 steps, which
                // is 6 s.
                for (var i = 0; i < 4 * (MainApplication.Instance.ApplicationSettings.TimelineConfirmationTimeoutS + 1); i++)
                    EngineLoop.Step(0.25f);
                // FixedUpdate lets the commander send what the timelines queued. The Wire answers
                // inside that call, so the confirmation is done before the asserts.
                commander.FixedUpdate();

                Assert.Equal(new[] { repair.TimelineId }, wire.Completed);
                Assert.False(localTimelines.TimelineCompletionValidator.HasUnconfirmed);
            }
            finally
            {
                // Undoes the setup in reverse: the timelines first, then the helper object, the
                // GameClient instance and the MainApplication object.
                localTimelines.Uninit();
                UnityEngine.Object.DestroyImmediate(GameClient.Instance.HelperBehaviour.gameObject);
                GameClient.Instance = null;
                UnityEngine.Object.DestroyImmediate(MainApplication.Instance.gameObject);
            }
        }
    }
}
