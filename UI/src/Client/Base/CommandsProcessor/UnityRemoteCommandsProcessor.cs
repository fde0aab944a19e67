/*
 * Drains the remote queue one command at a time. Each entry is sent through the execute facade,
 * and the loop waits on the shared awaiter until the result callback completes it or 30 seconds
 * pass. The result goes to the entry, which finishes and forwards it. On timeout the entry is
 * told, the processor deactivates and the error handler is asked to recover. Sends made while
 * inactive are rejected locally with "Queue deactivated" and never reach the server.
 */
using System;
using System.Collections;
using Client.Base.CommandsProcessor.CommandsQueue;
using Client.Base.Utils;
using MelveLia.UnityLogClient;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Protocol;
using UnityEngine;
using Protocol = SA.Shared.Protocol.Protocol;

namespace Client.Base.CommandsProcessor
{
    public sealed class UnityRemoteCommandsProcessor : CommandsProcessorBase
    {
        private ICommandsErrorHandler _errorHandler;
        private readonly ICommandExecuteFacade _excecuteCommandProvider;
        private const float RemoteCommandTimeoutS = 30f;

        public UnityRemoteCommandsProcessor(MonoBehaviour coroutinesRunner, ICommandsQueueSystem commandsQueueSystem, 
            ICommandsErrorHandler errorHandler, ICommandExecuteFacade excecuteCommandProvider, CustomYieldInstruction blockingAwaiter) :
            base(coroutinesRunner, commandsQueueSystem)
        {
            _errorHandler = errorHandler;
            _excecuteCommandProvider = excecuteCommandProvider;
            // With this subscription, each enqueue starts a run unless one is already going.
            RemoteCommandsQueue.OnCommandEnqueued += ScheduleProcessing;
        }

        private RemoteCommandsQueue RemoteCommandsQueue { get { return CommandsQueueSystem.RemoteQueue; } }

        protected override IEnumerator ProccessEntries()
        {
            Log("Started processing remote commands");
            while (RemoteCommandsQueue.HasEntries)
            {
                var entry = RemoteCommandsQueue.DequeueEntry();

                var awaiter = GetAwaiter(RemoteCommandTimeoutS);
                try
                {
                    Log($"Invoke remote command [{entry}]");
                    ExecuteRemote(entry.Command, result =>
                    {
                        Log($"[{entry}] External execution: {result}");
                        entry.OnResult(result);
                        awaiter.Complete();
                    });
                }
                catch (Exception)
                {
                    StopProcessing();
                    throw;
                }

                // The callback may already have run synchronously, for example when ExecuteRemote
                // rejects a send while inactive, and then the wait is skipped.
                if (!awaiter.IsComplete && !awaiter.IsTimeout)
                {
                    yield return awaiter;
                }

                // After a timeout the loop keeps going with Active false, so the remaining entries
                // are rejected at once through ExecuteRemote.
                if (awaiter.IsTimeout)
                {
                    entry.OnTimeout();
                    StopProcessing();
                    Active = false;
                    var message = $"Awaiter timeout for {entry.Command.GetType()}";
                    Log(message);
                    
                    if (_errorHandler != null)
                        _errorHandler.OnAwaiterTimeout(message);
                }
                
                // Yields a frame between entries so one run does not send the whole queue in a
                // single frame.
                if (RemoteCommandsQueue.HasEntries)
                    yield return null;
            }
            StopProcessing();
        }

        protected override void StopProcessing()
        {
            Log("Stopped processing remote commands");
            base.StopProcessing();
        }

        private void ExecuteRemote(ICommand command, Action<VoidResult> callback)
        {
            if (!Active)
            {
                callback(VoidResult.CreateRejected(ErrorCode.None, "Queue deactivated"));
                return;
            }
            _excecuteCommandProvider.Execute(command, callback);
        }

        public override void Uninit()
        {
            RemoteCommandsQueue.OnCommandEnqueued -= ScheduleProcessing;
            base.Uninit();
        }
    }
}
