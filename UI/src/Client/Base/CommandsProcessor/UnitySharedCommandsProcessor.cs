/*
 * Drains the shared queue one entry at a time, running each command locally and remotely in the
 * order its execution type picks. It waits up to 60 seconds on the shared awaiter for the entry's
 * onProcessed callback. Local-first commands are applied to the user at once and then sent through
 * the remote queue. Remote-first commands enable a stub, wait for the server and only then run
 * locally. Any final result other than Success or FailedAsWarning clears both queues, and Error
 * blocks the queue system before reporting.
 */
using System;
using System.Collections;
using Client.Base.CommandsProcessor.CommandsQueue;
using Client.Base.Utils;
using Client.Wrappers.Tutorial;
using Core;
using Core.ErrorHandling;
using GameSettings;
using MelveLia.UnityLogClient;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace Client.Base.CommandsProcessor
{
    public sealed class UnitySharedCommandsProcessor : CommandsProcessorBase
    {
        private readonly Func<User> _userProvider;
        private readonly ICommandsErrorHandler _errorHandler;
        private const float SharedCommandTimeoutS = 60f;

        public UnitySharedCommandsProcessor(MonoBehaviour coroutinesRunner, ICommandsQueueSystem commandsQueueSystem,
            ICommandsErrorHandler errorHandler, Func<User> userProvider) : base(coroutinesRunner, commandsQueueSystem)
        {
            _userProvider = userProvider;
            _errorHandler = errorHandler;
            SharedCommandsQueue.OnCommandEnqueued += ScheduleProcessing;
        }

        private SharedCommandsQueue SharedCommandsQueue { get { return CommandsQueueSystem.SharedQueue; } }
        private RemoteCommandsQueue RemoteCommandsQueue { get { return CommandsQueueSystem.RemoteQueue; } }

        protected override IEnumerator ProccessEntries()
        {
            Log("Started processing shared commands");
            while (SharedCommandsQueue.HasEntries)
            {
                var awaiter = GetAwaiter(SharedCommandTimeoutS);
                var entry = SharedCommandsQueue.DequeueEntry();
                // Runs when an entry's handling is done; a hard failure rejects everything still
                // queued, shared and remote, so nothing queued behind the failed command runs.
                Action<VoidResult> onProcessed = result =>
                {
                    if (result.Result != ResultCode.Success && result.Result != ResultCode.FailedAsWarning)
                    {
                        LogInfo($"Failed on {entry}");
                        SharedCommandsQueue.ClearQueue();
                        RemoteCommandsQueue.ClearQueue();
                    }

                    awaiter.Complete();
                };
                try
                {
                    // The entry's type replaces the command's own only when the command's flags
                    // include it; e.g. a command marked LocalFirst and RemoteFirst but enqueued as
                    // RemoteFirst runs remote-first.
                    var executionType = entry.Command.ExecutionType;
                    if (executionType.HasFlag(entry.ExecutionType)) // если на лету переопределили тип
                        executionType = entry.ExecutionType;

                    // LocalFirst is tested first, so a type carrying both flags runs local-first;
                    // a type with neither throws, which stops this coroutine.
                    if (executionType.HasFlag(CommandExecutionType.LocalFirst))
                        ProcessLocalFirst(entry, onProcessed);
                    else if (executionType.HasFlag(CommandExecutionType.RemoteFirst))
                        ProcessRemoteFirst(entry, onProcessed);
                    else
                        throw new ArgumentOutOfRangeException("entry.ExecutionType");
                }
                catch (Exception)
                {
                    StopProcessing();
                    throw;
                }
                // Local-first entries usually call onProcessed synchronously, so the loop then
                // goes on without waiting.
                if (!awaiter.IsComplete && !awaiter.IsTimeout)
                    yield return awaiter;

                // Active stays false afterwards, so later remote callbacks return early, and a
                // remote-first entry then never calls onProcessed.
                if (awaiter.IsTimeout)
                {
                    StopProcessing();
                    Active = false;
                    if (_errorHandler != null)
                        _errorHandler.OnAwaiterTimeout($"Awaiter timeout for {entry.Command.GetType()}");
                }
                
                // Waits a frame only while remote work is pending; otherwise the next shared entry
                // starts in the same frame.
                if (RemoteCommandsQueue.HasEntries)
                    yield return null;
            }
            StopProcessing();
        }

        protected override void StopProcessing()
        {
            Log("Stopped processing shared commands");
            base.StopProcessing();
        }

        /// <summary>
        /// Applies the command to the user first. On success it queues the server call and hands
        /// the local result to the caller without waiting for the server. The server result is
        /// checked later only for failure: with reload configured or in tutorial mode it becomes a
        /// reloadable error, otherwise a silent error plus a soft resync.
        /// </summary>
        private void ProcessLocalFirst(CommandQueueSharedEntry entry, Action<VoidResult> onResult)
        {
            // Execute command locally to check user's consistency
            var localResult = ExecuteLocalCommand(_userProvider(), entry);
            if (localResult.Result == ResultCode.Success)
            {
                // Execute request to a server
                EnqueueRemoteCommand(entry.Command, result =>
                {
                    // Finishing releases the command's hash, so the same command can be enqueued
                    // again once the server has answered.
                    entry.Finish();
                    if (!Active)
                    {
                        uLogger.Log("Received callback while commands processor is not active", uLogLevel.DEBUG, uLogSystem.CommandsProcessing);
                        return;
                    }

                    if (entry.Rejected)
                    {
                        uLogger.Log("Skip processing local command result due to its Rejected state", uLogLevel.DEBUG, uLogSystem.CommandsProcessing);
                        return;
                    }
                    
                    if (result.Result != ResultCode.Success && result.Result != ResultCode.FailedAsWarning)
                    {
                        var app = MainApplication.Instance;
                        var settings = app.ApplicationSettings;
                        if (settings.CauseReloadOnRemoteCommandError || TutorialHelper.IsInTutorialMode)
                        {
                            Error(entry, false, $"Remote Command {entry} Failed",
                                "Result: " + result);
                        }
                        else
                        {
                            GameError.Silent(GameErrorType.ExtCmdErr, 
                                GameErrorType.ExtCmdErr+ "_" + entry, 
                                $"Remote Command {entry} Failed",
                                "Result: " + result);
                            // The silent branch resyncs in the background and passes the server
                            // failure to onResult, which clears both queues.
                            app.PreloaderManager.ResyncSoft();
                            onResult(result);
                        }
                    }
                });
                // The caller gets the local result before the server replies.
                entry.OnResult(localResult);
            }
            else
            {
                entry.Finish();
                
                // The branches are tried in order. A code the command treats as a warning is only
                // logged, and a real-money failure is reported silently. Only ReloadOnAny entries
                // go on to an error or a resync, and every other behaviour just passes the result
                // on.
                if (entry.Command.IsErrorCodeWarning(localResult.ErrorCode))
                {
                    Log($"Local command {entry} failed as warning with code {localResult.ErrorCode}");
                }
                else if (entry.LocalResult.Result == ResultCode.FAILED_REAL_MONEY)
                {
                    Warning(entry, true, $"Local Command {entry} Failed",
                        "Result: " + localResult);
                }
                else if (entry.FailBehaviour == CommandFailBehaviour.ReloadOnAny)
                {
                    var app = MainApplication.Instance;
                    var settings = app.ApplicationSettings;
                    // Settings or tutorial mode choose a reload; on that path only onResult is
                    // called, not the entry's own callback.
                    if (settings.CauseReloadOnLocalCommandError || TutorialHelper.IsInTutorialMode)
                    {
                        Error(entry, true, $"Local Command {entry} Failed",
                            "Result: " + localResult);
                        onResult?.Invoke(localResult);
                        return;
                    }
                    GameError.Silent(GameErrorType.LclCmdErr,  
                        GameErrorType.LclCmdErr + "_" + entry, 
                        $"Local Command {entry} Failed",
                        "Result: " + localResult);
                    // The caller gets the local result and onResult flushes the queue.
                    app.PreloaderManager.ResyncSoft();
                    entry.OnResult(localResult);
                    onResult?.Invoke(localResult);
                    return;
                }

                entry.OnResult(localResult);
            }
            
            // Any result here other than Success or FailedAsWarning makes onProcessed clear both
            // queues.
            onResult?.Invoke(localResult);
        }

        /// <summary>
        /// Turns on the fake provider's stub while the server handles the command and turns it off
        /// as soon as the server answers. The command is applied locally only after a successful
        /// server result.
        /// </summary>
        private void ProcessRemoteFirst(CommandQueueSharedEntry entry, Action<VoidResult> onResult)
        {
            entry.EnableStub();
            EnqueueRemoteCommand(entry.Command, result =>
            {
                entry.Finish();
                entry.DisableStub();
                if (!Active)
                {
                    uLogger.Log("Received callback while commands processor is not active", uLogLevel.DEBUG, uLogSystem.CommandsProcessing);
                    return;
                }
                
                // An entry that already has a result is not handled again, so its callback gets at
                // most one result from here.
                if (entry.Rejected || entry.ResultCalled)
                {
                    uLogger.Log("Skip processing remote command result due to its Rejected or ResultCalled state", uLogLevel.DEBUG, uLogSystem.CommandsProcessing);
                    return;
                }

                if (result.Result == ResultCode.Success)
                {
                    // Uses the user current at the time of the answer; a result computed earlier
                    // is reused by ExecuteLocalCommand.
                    var localResult = ExecuteLocalCommand(_userProvider(), entry);
                    if (localResult.Result == ResultCode.Success)
                    {
                        entry.OnResult(localResult);
                    }
                    else
                    {
                        // IgnoreAny passes the local failure to the caller; any other behaviour
                        // turns it into an error that blocks the queue system.
                        if (entry.FailBehaviour == CommandFailBehaviour.IgnoreAny)
                            entry.OnResult(localResult);
                        else
                            Error(entry, true, $"Local Command {entry} Failed", "Result: " + localResult);
                    }
                }
                else if (result.Result == ResultCode.FailedAsWarning)
                {
                    Log($"Remote command {entry} failed as warning with code {result.ErrorCode}");
                    entry.OnResult(result);
                }
                else
                {
                    if (entry.FailBehaviour == CommandFailBehaviour.ReloadOnAny)
                        Error(entry, false, $"Remote Command {entry} Failed", "Result: " + result);
                    else
                        entry.OnResult(result);
                }
                // onProcessed receives the server result, so a local failure after a server
                // success does not clear the queues.
                onResult?.Invoke(result);
            });
        }

        /// <summary>
        /// The remote queue drops a command whose hash is already pending, and then this callback
        /// never runs.
        /// </summary>
        private void EnqueueRemoteCommand(ICommand command, Action<VoidResult> onResult)
        {
            Log($"Enqueue remote command [{command}]");
            ClientActionsReporter.ReportCommandRemote(command);
            RemoteCommandsQueue.EnqueueCommand(command, result =>
            {
                ClientActionsReporter.ReportCommandRemoteResult(command, result);
                onResult(result);
            });
        }

        /// <summary>
        /// Runs the command at most once per entry: UnInited marks a result not yet computed, and
        /// any other stored result is returned as is. Exceptions from the command are stored as an
        /// unhandled-exception failure, so callers always get a result.
        /// </summary>
        private VoidResult ExecuteLocalCommand(User user, CommandQueueSharedEntry entry)
        {
            // any local command can be already processed like movement
            if (entry.LocalResult.Result != ResultCode.UnInited)
                return entry.LocalResult;

            ClientActionsReporter.ReportCommandLocal(entry.Command);
            Log($"Invoke local command [{entry}]");

            try
            {
                entry.ExecuteLocal(user);
            }
            catch (Exception ex)
            {
                entry.SetCrashed(ex);
            }

            Log($"[{entry}] Local execution: {entry.LocalResult}");
            ClientActionsReporter.ReportCommandLocalResult(entry.Command, entry.LocalResult);

            return entry.LocalResult;
        }

        /// <summary>
        /// Blocking first makes commands enqueued during error reporting get rejected instead of
        /// queued.
        /// </summary>
        protected override void Error(CommandQueueSharedEntry entry, bool local, string title, string message)
        {
            CommandsQueueSystem.Block();
            base.Error(entry, local, title, message);
        }

        /// <summary>
        /// Always reports a local command error; the local flag is not read.
        /// </summary>
        private void Warning(CommandQueueSharedEntry entry, bool local, string title, string message)
        {
            GameError.Silent(GameErrorType.LclCmdErr, GameErrorType.LclCmdErr + "_" + entry, title, message);
        }

        public override void Uninit()
        {
            SharedCommandsQueue.OnCommandEnqueued -= ScheduleProcessing;
            base.Uninit();
        }
    }
}
