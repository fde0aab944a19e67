/*
 * Wraps a SettingsToggle as a settings row. It exposes the toggle's value, re-raises its change
 * event and lays out its label and content tables. Layout runs once in the first LateUpdate after
 * Start. Editor context menu entries show or hide the icon or description and then re-layout.
 */
using System;
using UnityEngine;

namespace UI.NScreens
{
    public class SettingsItem : MonoBehaviour
    {
        [SerializeField]
        private SettingsToggle _toggle;
        [SerializeField]
        private UITable _contentTable;
        [SerializeField]
        private UITable _labelsTable;
        [SerializeField]
        private GameObject _icon;
        [SerializeField]
        private GameObject _description;
        
        /// <summary>
        /// Starts with an empty delegate, so raising the event without listeners is safe.
        /// </summary>
        public event Action ValueChanged = delegate { };
        private bool _inited;

        public bool Value
        {
            get
            {
                return _toggle.Value;
            }
            set
            {
                // Goes through SettingsToggle's setter, so a value set from code does not raise
                // ValueChanged.
                _toggle.Value = value;
            }
        }

        private void OnToggleValueChanged()
        {
            ValueChanged();
        }

        [ContextMenu("Toggle Icon")]
        private void ToggleIcon()
        {
            _icon.gameObject.SetActive(!_icon.gameObject.activeSelf);
            Reposition();
        }

        [ContextMenu("Toggle Description")]
        private void ToggleDescription()
        {
            _description.gameObject.SetActive(!_description.gameObject.activeSelf);
            Reposition();
        }

        [ContextMenu("Reposition")]
        private void Reposition()
        {
            _labelsTable.Reposition();
            _contentTable.Reposition();
        }

        private void Subscribe()
        {
            // Removing before adding leaves exactly one subscription even if Subscribe runs again.
            _toggle.ValueChanged -= OnToggleValueChanged;
            _toggle.ValueChanged += OnToggleValueChanged;
        }

        private void Start()
        {
            _inited = false;
            Subscribe();
        }

        private void LateUpdate()
        {
            // Reposition is delayed to LateUpdate so it runs after the frame's Update calls.
            if (!_inited)
            {
                _inited = true;
                Reposition();
            }
        }
    }
}
