/*
 * Places a tooltip beside a target widget. Show parents the given content into the container and
 * anchors the tooltip widget around it. It then enables the one arrow that faces the target and
 * computes a position from the bounds of the tooltip and the target. Finally it clamps that
 * position to the panel, lines the arrow up with the target, and slides and fades the widget in.
 * GetManualPosition picks _activeArrow as a side effect, so the position must be computed before
 * the arrow is aligned. Hide deactivates the GameObject, and OnDisable then destroys the shown
 * content.
 */
using DG.Tweening;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using UI.Helpers;
using UnityEngine;


namespace UI.NScreens.ShipyardScreen.Tooltips
{
    public class TooltipContainer : MonoBehaviour
    {
        #region Public members

        /// <summary>
        /// Names the side of the target the tooltip sits on; the arrow on the opposite side of the
        /// tooltip is the one shown, for example Left shows the right arrow.
        /// </summary>
        public enum TooltipPosition
        {
            Left,
            Right,
            Bottom,
            Top,
        }

        #endregion

        #region Private/protected members

        [SerializeField] private UISprite _leftArrow;
        [SerializeField] private UISprite _topArrow;
        [SerializeField] private UISprite _rightArrow;
        [SerializeField] private UISprite _bottomArrow;
        [SerializeField] private UIWidget _tooltipWidget;
        /// <summary>
        /// Padding between the content and the tooltip widget edges, applied equally on all four
        /// sides through SetAnchor in SetContent.
        /// </summary>
        [SerializeField] private int _contentOffset;
        [SerializeField] private Ease _showEaseType;
        [SerializeField] private float _showDuration;
        /// <summary>
        /// Distance from its resting local position at which the tooltip widget starts the show
        /// slide, along the axis that faces the target.
        /// </summary>
        [SerializeField] private float _showOffset;
        [SerializeField] private GameObject _contentContainer;
        [SerializeField] private UISprite _backgroundSprite;

        /// <summary>
        /// Assigned by GetManualPosition for the chosen side and then moved by
        /// SetArrowClosestToThePoint; it stays null until the first Show reaches that point.
        /// </summary>
        private Transform _activeArrow;
        private bool _isInited;
        private Vector3 _leftArrowInitialPosition;
        private Vector3 _rightArrowInitialPosition;
        private Vector3 _bottomArrowInitialPosition;
        private Vector3 _topArrowInitialPosition;

        #endregion


        #region Public methods

        /// <summary>
        /// Content is parented before positioning because, when ignoreChildrenSize is false,
        /// GetManualPosition measures this container's own widget bounds, and those include the new
        /// content.
        /// </summary>
        public void Show(GameObject content, GameObject target, TooltipPosition position, UIBasicSprite.Flip backgroundFlip, bool ignoreChildrenSize)
        {
            // Initialize current widget state if it wasn't done before
            Init();

            // Toggle visibility
            ToggleVisibility(true);

            // Set tooltip content
            SetContent(content);

            // Turn on/off arrows
            UpdateArrowsVisibility(position);

            // Set up position and arrow
            SetTooltipPosition(target, position, ignoreChildrenSize);

            // Animate show
            AnimateShow(position);

            _backgroundSprite.flip = backgroundFlip;
        }


        public void Hide()
        {
            ToggleVisibility(false);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// On the first call, captures the arrows' authored local positions. On every later call,
        /// puts them back, undoing the alignment that the previous Show applied to the active
        /// arrow.
        /// </summary>
        private void Init()
        {
            // Initialize current widget state if it wasn't done before
            // Won't call every time user calls Show method
            if (_isInited)
            {
                // Restore initial positions
                _leftArrow.transform.localPosition = _leftArrowInitialPosition;
                _rightArrow.transform.localPosition = _rightArrowInitialPosition;
                _topArrow.transform.localPosition = _topArrowInitialPosition;
                _bottomArrow.transform.localPosition = _bottomArrowInitialPosition;
            }
            else
            {
                _leftArrowInitialPosition = _leftArrow.transform.localPosition;
                _rightArrowInitialPosition = _rightArrow.transform.localPosition;
                _topArrowInitialPosition = _topArrow.transform.localPosition;
                _bottomArrowInitialPosition = _bottomArrow.transform.localPosition;
                _isInited = true;
            }
        }

        /// <summary>
        /// Old children are cleared before the new content is parented; otherwise the clearing loop
        /// would destroy the new content too. The tooltip widget is then anchored to the content
        /// with _contentOffset padding, and the arrow anchors are refreshed to follow the resized
        /// widget.
        /// </summary>
        private void SetContent(GameObject content)
        {
            // clear current content
            ClearContent();

            // Initialize content
            content.transform.parent = _contentContainer.transform;
            // Resets the local transform so the content sits at the container origin at unit
            // scale, whatever transform its previous parent had.
            content.transform.localPosition = Vector3.zero;
            content.transform.localScale = Vector3.one;
            content.transform.localRotation = Quaternion.identity;

            // provide scaling
            _tooltipWidget.SetAnchor(content, -_contentOffset, -_contentOffset, _contentOffset, _contentOffset);

            // refresh arrow anchors
            UpdateArrowAnchors();
        }


        /// <summary>
        /// The position is passed to the clamp helper by value, so the arrow still receives the
        /// unclamped point. If clamping shifts the tooltip, the arrow stays in line with the
        /// target's center.
        /// </summary>
        private void SetTooltipPosition(GameObject target, TooltipPosition position, bool ignoreChildrenSize)
        {
            var newPosition = GetManualPosition(target.transform, position, ignoreChildrenSize);

            // Clamp position so it can't go out of the parent panel
            UIPanel panel = GetComponent<UIPanel>();
            Vector3[] panelCorners = panel.worldCorners;
            QUATELORHelper.ClampWidgetPosition(_tooltipWidget, newPosition, panelCorners, transform);

            // Set arrow position closest to the point it's linked to
            SetArrowClosestToThePoint(newPosition, position);
        }


        /// <summary>
        /// For Left and Right, the arrow keeps its x and takes the point's y; for Top and Bottom,
        /// it keeps its y and takes the point's x. For example, with Right, an arrow at (1, 0, 0)
        /// and a point at (5, 2, 0), the arrow moves to (1, 2, 0).
        /// </summary>
        private void SetArrowClosestToThePoint(Vector3 tooltipPosition, TooltipPosition position)
        {
            bool unchangedCoordinate =
                position == TooltipPosition.Left ||
                position == TooltipPosition.Right;
            _activeArrow.position = new Vector3(
                unchangedCoordinate ? _activeArrow.position.x : tooltipPosition.x,
                unchangedCoordinate ? tooltipPosition.y : _activeArrow.position.y,
                _activeArrow.position.z);
        }


        /// <summary>
        /// Moves the target's bounds center along one axis by the sum of both extents, so the
        /// tooltip edge meets the target edge. For example, with a target centered at (0, 0) with x
        /// extent 10 and content x extent 30, Left gives (-40, 0, 0). Only the extents of the
        /// container's bounds are used, so its current position does not change the result.
        /// </summary>
        private Vector3 GetManualPosition(Transform target, TooltipPosition position, bool ignoreChildrenSize)
        {
            Bounds contentBounds;
            Bounds targetsBounds;
            if (ignoreChildrenSize)
            {
                contentBounds = QUATELORMathHelper.CalculateAbsoluteWidgetBounds(transform, false, true, true, false);
                targetsBounds = QUATELORMathHelper.CalculateAbsoluteWidgetBounds(target, false, true, true, false);
            }
            else
            {
                contentBounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
                targetsBounds = NGUIMath.CalculateAbsoluteWidgetBounds(target);
            }

            Vector3 relativePosition = Vector3.zero;
            // Always zero here, so the cross-axis terms in each case add nothing.
            var space = 0.0f;
            switch (position)
            {
                case TooltipPosition.Left:
                    _activeArrow = _rightArrow.cachedTransform;
                    relativePosition = targetsBounds.center - new Vector3(targetsBounds.extents.x + contentBounds.extents.x,
                        -space,
                        0);
                    break;
                case TooltipPosition.Right:
                    _activeArrow = _leftArrow.cachedTransform;
                    relativePosition = targetsBounds.center + new Vector3(targetsBounds.extents.x + contentBounds.extents.x,
                        space,
                        0);
                    break;
                case TooltipPosition.Bottom:
                    _activeArrow = _topArrow.cachedTransform;
                    relativePosition = targetsBounds.center - new Vector3(-space,
                        targetsBounds.extents.y + contentBounds.extents.y,
                        0);
                    break;
                case TooltipPosition.Top:
                    _activeArrow = _bottomArrow.cachedTransform;
                    relativePosition = targetsBounds.center + new Vector3(space,
                        targetsBounds.extents.y + contentBounds.extents.y,
                        0);
                    break;
            }

            return relativePosition;
        }

        /// <summary>
        /// Maps the target's pivot to world space through its parent, then into the local space of
        /// this container's parent.
        /// </summary>
        private Vector3 GetAutoPosition(Transform target)
        {
            Vector3 worldPosition = target.parent.TransformPoint(target.localPosition);
            Vector3 relativePosition = transform.parent.InverseTransformPoint(worldPosition);

            return relativePosition;
        }


        /// <summary>
        /// Exactly one arrow ends up active: the one on the tooltip side facing the target. Anchors
        /// are refreshed afterwards so the newly active arrow follows the widget.
        /// </summary>
        private void UpdateArrowsVisibility(TooltipPosition position)
        {
            _leftArrow        .gameObject.SetActive(position == TooltipPosition.Right);
            _rightArrow       .gameObject.SetActive(position == TooltipPosition.Left);
            _bottomArrow      .gameObject.SetActive(position == TooltipPosition.Top);
            _topArrow         .gameObject.SetActive(position == TooltipPosition.Bottom);

            UpdateArrowAnchors();
        }


        private void ToggleVisibility(bool visible)
        {
            gameObject.SetActive(visible);
        }

        /// <summary>
        /// Unity defers Destroy to the end of the frame, so childCount stays the same during the
        /// loop and the forward index reaches every child.
        /// </summary>
        private void ClearContent()
        {
            if(_contentContainer == null) return;
            var oldContent = _contentContainer.transform;
            if(oldContent == null) return;

            for (int i = 0; i < oldContent.childCount; i++)
            {
                Destroy(oldContent.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// With a positive _showOffset, each start position is shifted toward the target. For
        /// example, Left starts at +_showOffset on x, so the widget slides outward from the target
        /// back to its resting position at zero.
        /// </summary>
        private void AnimateShow(TooltipPosition position)
        {
            var fromPosition = Vector3.zero;
            switch (position)
            {
                case TooltipPosition.Left:
                    fromPosition = new Vector3(_showOffset, 0, 0);
                    break;
                case TooltipPosition.Right:
                    fromPosition = new Vector3(-_showOffset, 0, 0);
                    break;
                case TooltipPosition.Top:
                    fromPosition = new Vector3(0, -_showOffset, 0);
                    break;
                case TooltipPosition.Bottom:
                    fromPosition = new Vector3(0, _showOffset, 0);
                    break;
            }

            DOTween.Kill(_tooltipWidget);
            _tooltipWidget.transform.localPosition = fromPosition;
            DOTween.To(() => _tooltipWidget.transform.localPosition, pos => _tooltipWidget.transform.localPosition = pos, Vector3.zero, _showDuration)
                   .SetEase(_showEaseType);

            // Alpha is reset on every Show, so the linear fade always starts fully transparent,
            // even if the previous show had finished.
            _tooltipWidget.alpha = 0;
            DOTween.ToAlpha(() => _tooltipWidget.color, a => _tooltipWidget.color = a, 1f, _showDuration)
                   .SetEase(Ease.Linear);

        }

        /// <summary>
        /// Updates all four arrows, including the inactive ones, so whichever arrow is enabled next
        /// already matches the current widget size.
        /// </summary>
        private void UpdateArrowAnchors()
        {
            _leftArrow.UpdateAnchors();
            _rightArrow.UpdateAnchors();
            _bottomArrow.UpdateAnchors();
            _topArrow.UpdateAnchors();
        }

        /// <summary>
        /// Hide deactivates the GameObject, which lands here, so the content of each shown tooltip
        /// is destroyed when it hides.
        /// </summary>
        private void OnDisable()
        {
            ClearContent();
        }
        #endregion
    }

}
