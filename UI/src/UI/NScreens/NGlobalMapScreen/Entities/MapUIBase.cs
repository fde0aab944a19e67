/*
 * Gives map labels a show/hide protocol in which a label out of view runs its callback at once. A
 * label in view instead queues the callback until OnShown or OnHidden fires. Both copy and clear
 * their queue before running it and skip null entries. StopTweener drops every pending callback of
 * both kinds.
 */
using System;
using UnityEngine;

namespace UI.NScreens.NGlobalMapScreen.Entities
{
    public abstract class MapUIBase : MonoBehaviour
    {
        public abstract bool OutOfViewRect { get; }

        private readonly System.Collections.Generic.List<Action> _showCallbacks = new System.Collections.Generic.List<Action>();
        private readonly System.Collections.Generic.List<Action> _hideCallbacks = new System.Collections.Generic.List<Action>();

        /// <summary>
        /// StopTweener runs first, so callbacks from an earlier, unfinished Hide are discarded
        /// rather than run. A null callback is still queued when in view.
        /// </summary>
        public void Show(Action callback = null)
        {
            StopTweener();
            if (OutOfViewRect)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            _showCallbacks.Add(callback);
        }

        public void StopTweener()
        {
            _showCallbacks.Clear();
            _hideCallbacks.Clear();
        }

        /// <summary>
        /// Возвращает true, если сразу начинаем пулить.
        /// </summary>
        public bool Hide(Action callback = null)
        {
            StopTweener();
            if (OutOfViewRect)
            {
                if (callback != null)
                {
                    callback();
                }
                // The callback has already run here; false below means it waits for OnHidden.
                return true;
            }
            _hideCallbacks.Add(callback);
            return false;
        }

        private void OnShown()
        {
            // Copy, then clear, so a callback that calls Show again queues into a fresh list
            // instead of changing the one being iterated.
            var showCallbacks = new System.Collections.Generic.List<Action>(_showCallbacks);
            _showCallbacks.Clear();
            foreach (var showCallback in showCallbacks)
            {
                if (showCallback != null)
                {
                    showCallback();
                }
            }
        }

        private void OnHidden()
        {
            var hideCallbacks = new System.Collections.Generic.List<Action>(_hideCallbacks);
            _hideCallbacks.Clear();
            foreach (var hideCallback in hideCallbacks)
            {
                if (hideCallback != null)
                {
                    hideCallback();
                }
            }
        }
    }
}
