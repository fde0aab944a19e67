/*
 * After a drag, a momentum move or a stop, springs an NGUI scroll view back so that its content's
 * top and left edges line up with the panel's clip area. GetInnerOffset builds both rectangles,
 * shrinking the panel area by soft-clip padding when that is in use. InverseConstrainRect works
 * out how far the content must move. The offset is zeroed on axes the scroll view cannot move
 * along, and the spring starts only if the move is large enough.
 */
using UnityEngine;

namespace UI.NScreens
{
    public class SpringToStart : MonoBehaviour
    {
        private UIPanel _panel;
        private UIScrollView _scrollView;
        private Transform _transform;


        private void Start()
        {
            _transform = transform;
            _panel = GetComponent<UIPanel>();
            _scrollView = GetComponent<UIScrollView>();

            // The same handler serves all three events, so it can run several times after one
            // drag.
            _scrollView.onDragFinished += OnScrollViewDragFinished;
            _scrollView.onMomentumMove += OnScrollViewDragFinished;
            _scrollView.onStoppedMoving += OnScrollViewDragFinished;
        }
 
        private void OnScrollViewDragFinished()
        {
            Vector3 offset = GetInnerOffset();

            if (!_scrollView.canMoveHorizontally)
            {
                offset.x = 0f;
            }

            if (!_scrollView.canMoveVertically)
            {
                offset.y = 0f;
            }

            // Moves shorter than about 0.32 units (0.1 squared length) are ignored, so no spring
            // starts for rounding noise.
            if (offset.sqrMagnitude > 0.1f)
            {
                var target = _transform.localPosition + offset;
                // The target is rounded to whole units on x and y.
                target.x = Mathf.Round(target.x);
                target.y = Mathf.Round(target.y);
                SpringPanel.Begin(_panel.gameObject, target, 13f).strength = 8f;
            }
        }
        
        private Vector3 GetInnerOffset()
        {
            var scrollViewBounds = _scrollView.bounds;
            var panelClipRegion = _panel.finalClipRegion;
            float halfPanelClipWidth = panelClipRegion.z * 0.5f;
            float halfPanelClipHeight = panelClipRegion.w * 0.5f;
            var scrollViewBoundsMin = new Vector2(scrollViewBounds.min.x, scrollViewBounds.min.y);
            var scrollViewBoundsMax = new Vector2(scrollViewBounds.max.x, scrollViewBounds.max.y);
            var panelBoundsMin = new Vector2(panelClipRegion.x - halfPanelClipWidth,
                panelClipRegion.y - halfPanelClipHeight);
            var panelBoundsMax = new Vector2(panelClipRegion.x + halfPanelClipWidth,
                panelClipRegion.y + halfPanelClipHeight);
            
            // Soft clip edges are excluded, so the content is aligned inside the fully visible
            // part of the panel.
            if (_panel.softBorderPadding && _panel.clipping == UIDrawCall.Clipping.SoftClip)
            {
                panelBoundsMin.x += _panel.clipSoftness.x;
                panelBoundsMin.y += _panel.clipSoftness.y;
                panelBoundsMax.x -= _panel.clipSoftness.x;
                panelBoundsMax.y -= _panel.clipSoftness.y;
            }
            
            return (Vector3) InverseConstrainRect(scrollViewBoundsMin, scrollViewBoundsMax,
                panelBoundsMin, panelBoundsMax);
        }
 
        public Vector2 InverseConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
        {
            Vector2 offset = Vector2.zero;
            // Only the top and left edges are checked. A content top at 80 below a panel top at
            // 100 gives offset.y 20, moving it up. A left edge at -90, right of a panel left at
            // -100, gives offset.x -10. The other edges never produce an offset.
            if (maxRect.y < maxArea.y)
            {
                offset.y = maxArea.y - maxRect.y;
            }
            if (minRect.x > minArea.x)
            {
                offset.x = minArea.x - minRect.x;
            }
            return offset;
        }
    }
}
