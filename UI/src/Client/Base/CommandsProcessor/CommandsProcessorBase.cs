/*
 * Base for coroutine-driven command processors. ScheduleProcessing starts one coroutine on the
 * given MonoBehaviour, which waits one frame and then runs the subclass's ProccessEntries loop.
 * _runningCoroutine doubles as the "already running" flag, so a subclass must clear it through
 * StopProcessing when its loop ends, or later enqueues will never start a new run. Uninit
 * deactivates the processor, stops any running coroutine and clears the awaiter. Error calls
 * Uninit before reporting a command failure.
 */
using System;
using System.Collections;
using Client.Base.CommandsProcessor.CommandsQueue;
using Client.Base.Utils;
using Core.ErrorHandling;
using MelveLia.UnityLogClient;
using SA.Shared.Client;
using UnityEngine;

namespace Client.Base.CommandsProcessor
{
    public abstract class CommandsProcessorBase
    {
        private readonly MonoBehaviour _coroutinesRunner;
        /// <summary>
        /// One awaiter is reused for every entry, and GetAwaiter resets it, so only one command can
        /// be awaited at a time.
        /// </summary>
        private readonly AsyncAwaiter _awaiter = new AsyncAwaiter();
        private IEnumerator _runningCoroutine;

        protected readonly ICommandsQueueSystem CommandsQueueSystem;

        protected CommandsProcessorBase(MonoBehaviour coroutinesRunner, ICommandsQueueSystem commandsQueueSystem)
        {
            _coroutinesRunner = coroutinesRunner;
            CommandsQueueSystem = commandsQueueSystem;
            Active = true;
        }

        protected bool Active { get; set; }

        protected void ScheduleProcessing()
        {
            if (_runningCoroutine == null)
            {
                _runningCoroutine = ProcessEntriesInternal();
                _coroutinesRunner.StartCoroutine(_runningCoroutine);
            }
        }

        private IEnumerator ProcessEntriesInternal()
        {
            // Waiting one frame lets every command enqueued in the same frame join the queue
            // before draining starts.
            yield return null;
            yield return ProccessEntries();
        }

        protected abstract IEnumerator ProccessEntries();

        protected virtual void StopProcessing()
        {
            _runningCoroutine = null;
        }

        protected virtual void Error(CommandQueueSharedEntry entry, bool local, string title, string message)
        {
            Uninit();
            var type = local ? GameErrorType.LclCmdErr  : GameErrorType.ExtCmdErr;
            // Example: a rejected local failure gives "LclCmdErr_<command's full type
            // name>_Rejected", because the entry's ToString returns the command's type.
            var code = type + "_" + entry + (entry.Rejected ? "_Rejected" : string.Empty);
            
            LogManager.SendCustomLogMessage("Error", type.ToString(), code + " | " + message.ToLower());

            // Rejected entries and messages mentioning deactivation, such as the "Queue
            // deactivated" rejection, are reported silently; every other failure is reported as
            // reloadable.
            if (entry.Rejected  || message.ToLower().Contains("deactiv"))
            {
                GameError.Silent(type, code, title, message);
            }
            else
            {
                GameError.Reloadable(type, code, title, message);
            }
        }

        protected AsyncAwaiter GetAwaiter(float timeoutS)
        {
            _awaiter.StartAndReset(timeoutS);
            return _awaiter;
        }
        
        public virtual void Uninit()
        {
            Active = false;
            if (_runningCoroutine != null)
            {
                _coroutinesRunner.StopCoroutine(_runningCoroutine);
                StopProcessing();
            }

            _awaiter.Clear();
        }

        protected static void Log(string message)
        {
            uLogger.Log(message, uLogLevel.COMMON, uLogSystem.CommandsProcessing);
        }

        protected static void LogInfo(string message)
        {
            uLogger.Log(message, uLogLevel.INFO, uLogSystem.CommandsProcessing);
        }
    }
}
