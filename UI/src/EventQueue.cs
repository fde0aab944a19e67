/*
 * Collects one-shot actions keyed by a code and runs all pending ones together about once per
 * second from Update. The queue is then emptied, so each action runs once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventQueue : MonoBehaviour
{
    private Dictionary<string, Action> _globalDelayEventActions = new Dictionary<string, Action>();

    private float _timer;

    public void AddGlobalDelayEvent(string code, Action action)
    {
        // If a code is already pending, the new action is dropped and the first one kept.
        if (!_globalDelayEventActions.ContainsKey(code))
        {
            this._globalDelayEventActions.Add(code, action);
        }
    }

    private void Update()
    {
        // When the accumulated deltaTime reaches 1 second, the pending actions run and the
        // dictionary is cleared.
        if (this._timer >= 1.0)
        {
            if (this._globalDelayEventActions.Count > 0)
            {
                foreach (KeyValuePair<string, Action> actionCouple in this._globalDelayEventActions)
                {
                    actionCouple.Value();
                }

                this._globalDelayEventActions.Clear();
            }

            // The timer resets to zero, so any overshoot past one second is discarded.
            this._timer = 0.0f;
        }

        this._timer += Time.deltaTime;
    }
}
