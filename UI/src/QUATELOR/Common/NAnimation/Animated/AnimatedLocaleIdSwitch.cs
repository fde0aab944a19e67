/*
 * Sets the Id of a QUATELORLabelLocale on the same object from a float index into a list of ids.
 * Init fills an empty list with the label's current id. LateUpdate truncates the index and sets
 * the matching id only when it differs from the last one set. It also copies the label's id into
 * СurrentLocaleId every frame.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Localization;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
    [Serializable]
    [ExecuteInEditMode]
    [RequireComponent(typeof (QUATELORLabelLocale))]
    public class AnimatedLocaleIdSwitch : MonoBehaviour
    {
        [SerializeField] public List<string> AvaliableStates;
        private bool _initialized;
        private QUATELORLabelLocale _locale;
        public float CurrentLocaleIndex = -1.0f; // used for animating

        private int _cachedLocaleIndex = -1; // used internally to prevent repeating

        [SerializeField] public string СurrentLocaleId = String.Empty;

        /// <summary>
        /// Plain wrapper over CurrentLocaleIndex.
        /// </summary>
        public float m_CurrentLocaleIndex
        {
            get { return CurrentLocaleIndex; }
            set { CurrentLocaleIndex = value; }
        }

        public void ForcedRefresh()
        {
            Init();
            LateUpdate();
        }

        protected void OnEnable()
        {
            Init();
            LateUpdate();
        }

        protected void LateUpdate()
        {
            // Copied before the checks, so it follows the label even when no switch happens.
            СurrentLocaleId = _locale.Id;
            // Fewer than two ids leave nothing to switch between, and Init on its own adds only
            // one.
            if (AvaliableStates.Count < 2)
            {
                return;
            }

            if (_cachedLocaleIndex == (int) CurrentLocaleIndex)
            {
                return;
            }

            // The cast truncates toward zero: 1.7 selects index 1 and -0.5 selects 0.
            int localeIndex = (int) CurrentLocaleIndex;
            // Indices below zero or past the end of the list are rejected before the list indexer.
            if (localeIndex < 0 || AvaliableStates.Count <= localeIndex)
            {
                // The cached index is not updated, so the warning repeats every frame until the
                // index is valid.
                Debug.LogWarning(
                    "AnimatedLocaleIdSwitch Error: Can't set locale id beacause index \"" + localeIndex +
                    "\" is not defined in AvaliableStates list for " + gameObject.name);
                return;
            }

            _locale.Id = AvaliableStates[localeIndex];
            _cachedLocaleIndex = localeIndex;
        }

        private void Init()
        {
            // Runs once, so a later OnEnable or ForcedRefresh does not fetch the component or seed
            // the list again.
            if (_initialized)
            {
                return;
            }

            if (_locale == null)
            {
                _locale = GetComponent<QUATELORLabelLocale>();
            }

            if (AvaliableStates == null)
            {
                AvaliableStates = new List<string>();
            }

            if (AvaliableStates.Count == 0)
            {
                AvaliableStates.Add(_locale.Id);
            }

            _initialized = true;
        }
    }
}
