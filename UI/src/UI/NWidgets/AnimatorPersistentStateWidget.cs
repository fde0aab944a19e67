/*
 * Keeps animator bool and trigger parameters across the object being disabled and enabled. Every
 * bool is cached, pushed at once when the animator is active, and replayed in OnEnable. Triggers
 * set while the animator is inactive are queued in order and fired on the next enable. OnDisable
 * empties that queue, so only triggers set after disabling survive to the next enable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.NWidgets
{
    /// <summary>
    /// Saves animator bool and trigger params
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimatorPersistentStateWidget : MonoBehaviour
    {
        #region Private fields

        private Animator _animator;
        private readonly Dictionary<string, bool> _boolParams = new Dictionary<string, bool>();
        private readonly List<string> _triggerParams = new List<string>();

        #endregion

        #region Private properties

        private Animator Animator
        {
            // The animator is fetched lazily, so setters work even if called before this
            // component's own lifecycle methods.
            get { return _animator ?? (_animator = GetComponent<Animator>()); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Reads the cached value, not the animator's, and a key never set reads false.
        /// </summary>
        public bool GetBool(string key)
        {
            bool value;
            if (!_boolParams.TryGetValue(key, out value))
                value = false;

            return value;
        }

        public void SetBool(string key, bool value)
        {
            if (_boolParams.ContainsKey(key))
                _boolParams[key] = value;
            else
                _boolParams.Add(key, value);

            if (Animator.isActiveAndEnabled)
                Animator.SetBool(key, value);
        }

        /// <summary>
        /// When inactive, the key is queued; duplicates are kept, so setting the same trigger twice
        /// fires it twice on enable.
        /// </summary>
        public void SetTrigger(string key)
        {
            if (Animator.isActiveAndEnabled)
            {
                Animator.SetTrigger(key);
            }
            else
                _triggerParams.Add(key);
        }

        #endregion

        #region Private methods

        private void OnEnable()
        {
            // Bools are replayed before queued triggers, so transitions fired by triggers see the
            // restored bool values.
            foreach (KeyValuePair<string, bool> boolParam in _boolParams)
                Animator.SetBool(boolParam.Key, boolParam.Value);

            foreach (string key in _triggerParams)
                Animator.SetTrigger(key);

            _triggerParams.Clear();
        }

        private void OnDisable()
        {
            // Stored bools are kept and replayed on the next enable; pending triggers are dropped.
            _triggerParams.Clear();
        }

        #endregion
    }
}
