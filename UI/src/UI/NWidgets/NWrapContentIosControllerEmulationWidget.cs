using System;
using UnityEngine;

namespace UI.NWidgets
{
    /// <summary>
    /// Makes a wrapped scroll list behave like an iOS picker: it watches which child of the wrapped content is nearest
    /// the panel's centre (plus the centre offset) and reports a new one through OnNewItemCentered.
    /// </summary>
    public class NWrapContentIosControllerEmulationWidget : MonoBehaviour
    {
        [SerializeField] private UIPanel _panel;
        [SerializeField] private Transform _content;

        private Vector3 _centerOffset;
        private Transform _centered;

        /// <summary>
        /// The child now nearest the centre.
        /// </summary>
        public event Action<Transform> OnNewItemCentered;

        public void SetCenterOffset(Vector3 offset)
        {
            _centerOffset = offset;
            _centered = null;
        }

        private void LateUpdate()
        {
            var content = _content != null ? _content : transform;
            var panel = _panel != null ? _panel : (_panel = GetComponentInParent<UIPanel>());
            if (panel == null || content.childCount == 0)
            {
                return;
            }

            var corners = panel.worldCorners;
            var center = (corners[0] + corners[2]) * 0.5f + panel.cachedTransform.TransformVector(_centerOffset);

            Transform nearest = null;
            var nearestDistance = float.MaxValue;
            for (int i = 0; i < content.childCount; i++)
            {
                var child = content.GetChild(i);
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }

                var distance = (child.position - center).sqrMagnitude;
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = child;
                }
            }

            if (nearest != null && nearest != _centered)
            {
                _centered = nearest;
                OnNewItemCentered?.Invoke(nearest);
            }
        }
    }
}
