using System.Collections.Generic;
using System.Linq;
using QUATELOR.Common.Deprecated;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Widgets
{
    /// <summary>
    /// Re-anchors this widget's right edge to the first active object in _anchorTargets, so the
    /// layout follows whichever target is visible.
    /// </summary>
    public class AnchorToEnabled : MonoBehaviour
    {
        [SerializeField] private int _anchorOffset;

        [SerializeField] [Range(0, 1)]
        private float _rightAnchor;

        [SerializeField] private List<GameObject> _anchorTargets;

        private GameObject _currentTarget;

        [ContextMenu("Update Anchors")]
        public void UpdateAnchors()
        {
            Refresh(true);
        }

        public void Refresh(bool force = false)
        {
            if (_anchorTargets.Count == 0)
            {
                return;
            }

            //Выбор текущего активной цели привязки
            var target = _anchorTargets.FirstOrDefault(t => t != null && t.activeSelf);
            if (target == null)
            {
                return;
            }

            // Without force, re-anchoring is skipped while the same target stays active; callers
            // pass true when the target's size changed.
            if (!force && target == _currentTarget)
            {
                //Обновление не требуется т.к. текущая цель привязки не сменилась
                return;
            }

            //Получение компонента привязки
            var anchorWidget = GetComponent<UIWidget>();

            //Смена привязки правой точки к текущей цели
            NAnchorsSeterUtil.SetRightAnchor(anchorWidget, target.transform, _rightAnchor, _anchorOffset);
            _currentTarget = target;
            UpdateAllAnchors(anchorWidget);
        }

        /// <summary>
        /// Children anchored to this widget keep stale positions unless their anchors are reset
        /// too, so the whole subtree is refreshed.
        /// </summary>
        private void UpdateAllAnchors(UIWidget target)
        {
            // set anchor of widget
            target.ResetAndUpdateAnchors();

            // set anchor of all children of widget
            var widgets = target.GetComponentsInChildren<UIWidget>();
            foreach (var w in widgets)
            {
                w.ResetAndUpdateAnchors();
            }
        }
    }
}
