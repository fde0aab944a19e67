using System;
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common
{
    /// <summary>
    /// Calls subscribed actions once per frame, from an object that lives across scene loads and
    /// is made on first use. An action subscribed twice is called once.
    /// </summary>
    public class UpdateProvider : MonoBehaviour
    {
        private static UpdateProvider _instance;

        private readonly List<Action> _actions = new List<Action>();
        private readonly List<Action> _running = new List<Action>();

        public static UpdateProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    var gameObject = new GameObject("-UpdateProvider");
                    DontDestroyOnLoad(gameObject);
                    _instance = gameObject.AddComponent<UpdateProvider>();
                }

                return _instance;
            }
        }

        public void SubscribeUpdate(Action action)
        {
            if (action != null && !_actions.Contains(action))
            {
                _actions.Add(action);
            }
        }

        public void UnSubscribeUpdate(Action action)
        {
            _actions.Remove(action);
        }

        /// <summary>
        /// Works on a copy, so actions may subscribe or unsubscribe while they run; an action
        /// unsubscribed earlier in the same frame is not called.
        /// </summary>
        private void Update()
        {
            _running.Clear();
            _running.AddRange(_actions);
            foreach (Action action in _running)
            {
                if (_actions.Contains(action))
                {
                    action();
                }
            }
        }
    }
}
