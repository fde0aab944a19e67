/*
 * Runs delayed actions from Unity's per-frame Update. Enqueued actions wait in _queued until their
 * start time, then are called and moved to _running. They leave _running in one of two ways: by
 * reporting completion, which also releases them, or by running longer than a positive timeout,
 * which calls their timeout callback. Scratch lists are filled first, so no list is changed while
 * it is being iterated.
 */
using System;
using System.Collections.Generic;
using ConnectionManager.Persistent.Common;
using Core.Utilities.Other;
using UnityEngine;

namespace Core.Queue
{
    public sealed class MainQueue : MonoBehaviour,INetClientQueue
    {
        private readonly List<DelayedAction> _queued = new List<DelayedAction>();
        private readonly List<DelayedAction> _running = new List<DelayedAction>();
        private List<DelayedAction> _timeout = new List<DelayedAction>();
        private List<DelayedAction> _temp = new List<DelayedAction>();
        
        public void Enqueue(string actionTag, Action<Action> call)
        {
            Enqueue(new DelayedAction(actionTag, call));
        }

        public void EnqueueTimeout(string actionTag, Action timeoutCallback, float timeoutS)
        {
            // With no call, the action never completes by itself, so this just runs
            // timeoutCallback once timeoutS seconds have passed after the action starts.
            Enqueue(actionTag, null, timeoutCallback, timeoutS);
        }

        public void Enqueue(string actionTag, Action<Action> call, Action timeoutCallback, float timeoutS)
        {
            Enqueue(new DelayedAction(actionTag, call, timeoutCallback, timeoutS));
        }

        public void Enqueue(string actionTag, Action<Action> call, Action timeoutCallback, float timeoutS, float delayS)
        {
            Enqueue(new DelayedAction(actionTag, call, timeoutCallback, timeoutS, delayS));
        }

        private void Enqueue(DelayedAction action)
        {
            if (uSubLog.Queue.CanSendLog())
                uSubLog.Queue.Log("Enqueued action. Id: "+action.Id);
            _queued.Add(action);
        }

        /// <summary>
        /// Clears all enqueued and running actions
        /// </summary>
        public void ClearAll()
        {
            _queued.ForEach(queued => queued.Release());
            _running.ForEach(running => running.Release());

            _queued.Clear();
            _running.Clear();
        }

        /// <summary>
        /// Rmoves from queue all that have this tag
        /// </summary>
        /// <param name="tag">action tag</param>
        public void ClearAllWithTag(string tag)
        {
            if (uSubLog.Queue.CanSendLog())
                uSubLog.Queue.Log("Clear all actions with tag: "+tag);

            // Removed actions are neither released nor timed out; they simply stop being tracked.
            _queued.RemoveAll(x => x.Tag == tag);
            _running.RemoveAll(x => x.Tag == tag);
        }

        private void Update()
        {
            ListSafeUtils.ClearSafe(ref _temp);

            var time = Time.time;
            // Ready actions are collected first because Call, Add and Remove cannot run while
            // _queued is being enumerated.
            foreach (var action in _queued)
            {
                if (time >= action.TimeToStartS)
                    ListSafeUtils.AddSafe(ref _temp, action);
            }

            foreach (var item in _temp)
            {
                item.Call();
                // An action that completes synchronously inside Call is still added here, and is
                // released later in this same Update.
                _running.Add(item);
                _queued.Remove(item);
            }

            ListSafeUtils.ClearSafe(ref _temp);
            foreach (var action in _running)
            {
                if (action.Completed)
                {
                    ListSafeUtils.AddSafe(ref _temp, action);
                }
                else if (action.TimeoutS > 0f && time - action.TimeStartedS > action.TimeoutS)
                {
                    // The timeout is measured from the start, not from creation: an action started
                    // at 10.0 with a timeout of 5 fires on the first frame after 15.0, and a
                    // timeout of 0 never fires.
                    ListSafeUtils.AddSafe(ref _timeout, action);
                }
            }

            foreach (var item in _temp)
            {
                _running.Remove(item);
                item.Release();
            }

            foreach (var item in _timeout)
            {
                _running.Remove(item);
                // Timed-out actions get only Timeout, not Release.
                item.Timeout();
            }

            ListSafeUtils.ClearSafe(ref _temp);
            ListSafeUtils.ClearSafe(ref _timeout);
        }
    }
}
