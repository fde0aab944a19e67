/*
 * Each frame, while none of the linked toggles is on, this toggle is forced off, its collider is
 * disabled and the listed widgets take the disabled color. Once any linked toggle is on, the
 * colors captured in Start are restored and the collider is enabled again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.NScreens
{
    public class LinkedToggle : MonoBehaviour
    {
        [SerializeField]
        private BoxCollider _collider;
        [SerializeField]
        private Color _disabledColor;
        [SerializeField]
        private List<UIWidget> _coloredWidgets;
        [SerializeField]
        private List<UIToggle> _linkedToggles;

        private UIToggle _toggle;
        private Dictionary<UIWidget, Color> _defaultColors = new Dictionary<UIWidget, Color>();
        
        private void Start()
        {
            _toggle = GetComponent<UIToggle>();
            foreach (UIWidget widget in _coloredWidgets)
            {
                // Dictionary.Add throws if the same widget appears twice in the list.
                _defaultColors.Add(widget, widget.color);
            }
        }

        private void Update()
        {
            // TrueForAll returns true for an empty list, so with no linked toggles this toggle
            // stays disabled.
            bool disabled = _linkedToggles.TrueForAll(t => !t.value);
            _collider.enabled = !disabled;
            foreach (UIWidget widget in _coloredWidgets)
            {
                Color defaultColor = _defaultColors[widget];
                widget.color = disabled ? _disabledColor : defaultColor;
            }

            if (disabled)
            {
                _toggle.value = false;
            }
        }
    }
}
