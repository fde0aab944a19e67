/*
 * Places this object's first child at a y worked out from a wrapper widget's position and height
 * and the enclosing panel's height, then centers the view on that child, so one chosen edge of the
 * wrapper lines up with an edge of the view. Setup must run before Refresh, because Refresh
 * returns early while the cached wrapper, panel or child is missing.
 */
using UnityEngine;

namespace QUATELOR.Widgets
{
    /// <summary>
    /// Centers on a child that is moved on the y axis to the top or bottom of a wrapper widget
    /// </summary>
    public class NVarWrapCenterOnChild : UICenterOnChild
    {
        [SerializeField]
        private bool _centerOnTop;
        [SerializeField]
        private bool _instantStart;
        
        private UIWidget _wrapper;
        private UIPanel _scrollPanel;
        private Transform _child;
        
        public void Setup(UIWidget wrapper, bool refresh = true)
        {
            _scrollPanel = GetComponentInParent<UIPanel>();
            _wrapper = wrapper;
            _child = transform.GetChild(0);

            if (refresh)
            {
                Refresh(_instantStart);
            }
        }

        public void Refresh(bool immediately = false)
        {
            if (_wrapper == null || _wrapper.transform == null || _scrollPanel == null) return;
            // Refresh does nothing while the scroll view is unrestricted, which PullToRefresh sets
            // during a refresh.
            if (_scrollPanel.GetComponent<NScrollView>().IsUnrestrictedWithinBounds) return;
            if (_child == null) return;
            
            // Centering puts the child at the middle of the view. With _centerOnTop, the wrapper's
            // y sits half a panel above the child, on the view's upper edge; otherwise the point
            // wrapper.height below that y lands on the lower edge. Example: wrapper y 0, panel 400
            // and wrapper 1000 give -200 or -800.
            float targetY = _wrapper.transform.localPosition.y;
            if (_centerOnTop)
            {
                targetY -= _scrollPanel.height / 2f;
            }
            else
            {
                targetY = targetY - _wrapper.height + _scrollPanel.height / 2f;
            }

            var nextPos = _child.localPosition;
            nextPos.y = targetY;
            _child.localPosition = nextPos;
            
            ForceInitialization();
            CenterOn(_child, immediately);
        }

        public void Stop()
        {
        }
    }
}
