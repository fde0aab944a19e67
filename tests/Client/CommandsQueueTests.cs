/*
 * Drives UnityCommandsQueueSystem with a fake server and a test user, then steps the engine loop,
 * and checks how the execution type and the server's answer decide each command's result. Runner
 * is an empty MonoBehaviour whose only job is to be handed to the queue. Server records every
 * command it gets and answers at once with a fixed result. The first test expects a LocalFirst
 * command to change the local planet and still reach the server. The second expects a server
 * failure on a RemoteFirst command to get the command queued after it rejected without ever being
 * sent.
 */
using System.Collections.Generic;
using Client.Base.CommandsProcessor;
using Core.ErrorHandling;
using SA.Common.SharedProviders.Reporter;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using Tests.Shared;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The tests share this xUnit collection so they run one at a time, since they reset
    /// process-wide state such as SharedActionsReporter.Instance.
    /// </summary>
    [Collection("Shared logic")]
    public class CommandsQueueTests
    {
        private class Runner : MonoBehaviour
        {
        }

        private class Server : ICommandExecuteFacade
        {
            public readonly List<ICommand> Received = new List<ICommand>();
            /// <summary>
            /// A public field, so a test can make every answer a failure; it defaults to success.
            /// </summary>
            public VoidResult Answer = VoidResult.CreateSuccess();

            public void Execute(ICommand cmd, System.Action<VoidResult> callback)
            {
                Received.Add(cmd);
                // The callback runs before Execute returns, so the server's answer is never
                // delayed.
                callback(Answer);
            }
        }

        [Fact]
        public void ASharedCommandRunsOnTheLocalUserThenGoesToTheServer()
        {
            TestGame.CreateParams();
            // As StartSceneManager does before any command is queued.
            SharedActionsReporter.Instance.Init(new ClientActionsReporter());
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var runner = new GameObject("helper").AddComponent<Runner>();
            var server = new Server();
            // The user getter always returns this test's user, the one whose planet the assertions
            // inspect.
            var queue = new UnityCommandsQueueSystem(runner, server, () => user, null);
            var command = new StartBuildingProcessCmd { EntityId = "Mcc" };
            VoidResult? result = null;

            queue.EnqueueCommand(command, r => result = r, CommandExecutionType.LocalFirst,
                CommandFailBehaviour.ReloadOnAny, null);
            // The assertions are made only after five EngineLoop steps, by which point the queue
            // is expected to have run the command and called back.
            for (var i = 0; i < 5; i++)
            {
                EngineLoop.Step();
            }

            Assert.True(result.HasValue);
            Assert.Equal(ResultCode.Success, result.Value.Result);
            // A construction for Mcc on the user's own planet shows that the command also ran
            // locally, not only on the server.
            Assert.NotNull(user.Planets.Planet.BuildingsModule.GetConstruction("Mcc"));
            // The server must have received exactly this one command instance.
            Assert.Equal(new ICommand[] { command }, server.Received);
            // The queue and its helper object are torn down so that later tests in the collection
            // don't find them.
            queue.Uninit();
            Object.Destroy(runner.gameObject);
        }
    
        [Fact]
        public void AServerFailureRejectsTheCommandsQueuedAfterIt()
        {
            TestGame.CreateParams();
            SharedActionsReporter.Instance.Init(new ClientActionsReporter());
            using var timelines = new TestTimelines();
            var user = TestGame.CreateUser(timelines);
            var runner = new GameObject("helper").AddComponent<Runner>();
            // Every command sent to this server is answered with this failed result.
            var server = new Server { Answer = VoidResult.CreateFailed(ErrorCode.None, "refused") };
            var queue = new UnityCommandsQueueSystem(runner, server, () => user, null);
            var first = new StartBuildingProcessCmd { EntityId = "Mcc" };
            VoidResult? firstResult = null;
            VoidResult? secondResult = null;

            // With RemoteFirst, nothing is expected to run locally before the server answers,
            // which is why the planet must have no Mcc construction after the failure.
            queue.EnqueueCommand(first, r => firstResult = r, CommandExecutionType.RemoteFirst,
                CommandFailBehaviour.IgnoreAny, null);
            queue.EnqueueCommand(new StartResearchCmd { EntityId = "Laser" }, r => secondResult = r,
                CommandExecutionType.RemoteFirst, CommandFailBehaviour.IgnoreAny, null);
            for (var i = 0; i < 5; i++)
            {
                EngineLoop.Step();
            }

            Assert.Equal(ResultCode.Failed, firstResult.Value.Result);
            // The second callback still fires, but with Rejected, and the next check shows this
            // command never reached the server.
            Assert.Equal(ResultCode.Rejected, secondResult.Value.Result);
            Assert.Equal(new ICommand[] { first }, server.Received);
            Assert.Null(user.Planets.Planet.BuildingsModule.GetConstruction("Mcc"));
            queue.Uninit();
            Object.Destroy(runner.gameObject);
        }
    }
}
