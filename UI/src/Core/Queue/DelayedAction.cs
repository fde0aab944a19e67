/*
 * Holds one queued unit of work for MainQueue: an id from a static counter, a tag, the creation
 * time, a start delay and a timeout. Call runs the delegate once and passes it a completion action
 * that sets Completed. MainQueue polls Completed, TimeToStartS and TimeStartedS each frame and
 * ends the action with Release or Timeout. All times come from Time.time, in seconds.
 */
using System;
using Core.Utilities.Other;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace Core.Queue
{
    public sealed class DelayedAction
    {
        /// <summary>
        /// Shared by all instances and incremented on each construction, so ids differ within a run
        /// until the int wraps.
        /// </summary>
        private static int _id;
        private Action<Action> _call;
        private Action _timeoutCallback;

        public DelayedAction(string tag, Action<Action> call) : this(tag, call, null, 0, 0)
        {
        }

        public DelayedAction(string tag, Action<Action> call, Action timeoutCallback, float timeoutS) : this(tag, call, timeoutCallback, timeoutS, 0)
        {
        }

        public DelayedAction(string tag, Action<Action> call, Action timeoutCallback, float timeoutS, float delayS)
        {
            if (string.IsNullOrEmpty(tag))
            {
                if (uSubLog.Queue.CanSendLog(uLogLevel.Warning))
                    uSubLog.Queue.LogWarning("Action created with null tag");
            }

            Id = _id++;
            Tag = tag;
            TimeCreatedS = Time.time;
            DelayS = delayS;
            TimeoutS = timeoutS;
            _call = call;
            _timeoutCallback = timeoutCallback;

            if (uSubLog.Queue.CanSendLog())
                uSubLog.Queue.Log("Action creation. Id: "+Id +" Tag:"+ tag +" Timeout: "+ timeoutS +" Delay: "+ delayS );
        }

        public int Id { get; private set; }

        public string Tag { get; private set; }

        public float TimeCreatedS { get; private set; }

        public float TimeStartedS { get; private set; }

        public float DelayS { get; private set; }

        public float TimeoutS { get; private set; }

        /// <summary>
        /// For example, an action created at 12.0 with a 1.5 delay gives 13.5, the first Time.time
        /// at which MainQueue starts it.
        /// </summary>
        public float TimeToStartS => TimeCreatedS + DelayS;

        public bool Started { get; private set; }

        public bool Completed { get; private set; }

        public void MarkCompleted()
        {
            Completed = true;
        }

        public void Call()
        {
            if (uSubLog.Queue.CanSendLog())
                uSubLog.Queue.Log("Calling action. Id: "+Id);

            // These guards make Call run the delegate at most once, and never after Release, which
            // sets Completed.
            if (Started)
            {
                if (uSubLog.Queue.CanSendLog())
                    uSubLog.Queue.Log("Abort calling already started action. Id: "+Id);
                return;
            }

            if (Completed)
            {
                if (uSubLog.Queue.CanSendLog())
                    uSubLog.Queue.Log("Abort calling already completed action. Id: "+Id);
                return;
            }

            TimeStartedS = Time.time;
            // Started is set even when there is no delegate, so a timeout-only action counts as
            // running from now until its timeout fires.
            Started = true;

            if (_call == null)
            {
                if (uSubLog.Queue.CanSendLog())
                    uSubLog.Queue.Log("Call skipped because call action is null");
                return;
            }

            // The delegate must call the passed action to finish, either synchronously or later.
            _call(() =>
            {
                if (uSubLog.Queue.CanSendLog())
                    uSubLog.Queue.Log("Marked action with Id: "+Id+" as completed");
                Completed = true;
            });
        }

        public void Timeout()
        {
            // This only runs the timeout callback; Completed stays false and the delegates stay
            // set.
            _timeoutCallback.NullCheckInvoke();
            
            if (uSubLog.Queue.CanSendLog())
                uSubLog.Queue.Log("Action Id: "+Id+" release due to timeout.");
        }

        public void Release()
        {
            if (uSubLog.Queue.CanSendLog())
                uSubLog.Queue.Log("Action Id: "+Id+" release");
            // Dropping the delegates releases what they capture, and Completed makes any later
            // Call return early.
            _call = null;
            _timeoutCallback = null;
            Completed = true;
        }
    }
}
