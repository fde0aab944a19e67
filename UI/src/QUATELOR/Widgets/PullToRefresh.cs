/*
 * Detects a downward pull past the top of a scroll view's content and, beyond a threshold, stops
 * the scroll view and raises OnPullToRefresh. A drag start records how far the content already sat
 * below the clip top. Each Update then measures the extra pull through GetPullParams, and
 * UpdatePullMarker shows, scales, spins and moves a marker sprite with that distance. Once
 * triggered, the scroll view stays disabled and unrestricted until ResetScrollView is called,
 * which restores scrolling and offsets the view by any height the content gained.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUATELOR.Widgets
{
    [RequireComponent(typeof(NScrollView))]
    [RequireComponent(typeof(UIPanel))]
    public class PullToRefresh : MonoBehaviour
    {
        public UISprite PullMarker;
        public UISprite InnerMarker;

        /// <summary>
        /// These are pull distances at which the marker appears and at which the refresh fires; the
        /// marker's progress runs from 0 to 1 between them.
        /// </summary>
        public float ShowMarkerThreshold = 50;
        public float PullToRefreshThreshold = 150;
        public float InnerSpriteMinWidth = 20;
        public float InnerSpriteMaxWidth = 50;
        public float MarkerBaseScale = 0.5f;
        public float ProgressRotationSpeed = 720;
        
        public event Action OnPullToRefresh = () => { };
        
        private NScrollView _scrollView;
        private UIPanel _panel;
        private Vector3 _pullStartPosition;
        private Vector3 _markerStartPos;
        private Bounds _beforePullBounds;
        private bool _refreshInProgress;
        private readonly List<UITweener> _markerTweens = new List<UITweener>();
        private bool _markerVisiblePrevFrame;
        
        private struct PullParams
        {
            public float Distance;
            public float ClipTop;
            public float ContentTop;
        }
        
        private void Awake()
        {
            _panel = GetComponent<UIPanel>();
            _scrollView = GetComponent<NScrollView>();
            _scrollView.onDragStarted += OnScrollViewDragStarted;
            _markerTweens.AddRange(PullMarker.GetComponents<UITweener>());
            _transform = transform;
            _markerTransform = PullMarker.transform;
        }

        private bool _dragInited;
        private float _dragStartClipOffset = 0;
        private Transform _transform;
        private Transform _markerTransform;

        private void OnEnable()
        {
            // Update does nothing until the next drag start, so a re-enabled view never reacts to
            // a stale offset.
            _dragInited = false;
        }

        private void OnScrollViewDragStarted()
        {
            PullParams pullParams = GetPullParams();
            // Stores how far the content top already hung below the clip top when the drag began,
            // clamped at zero, so only pull added during this drag counts. Example: clip top 300
            // and content top 280 give 20, and the distance starts at 0.
            _dragStartClipOffset = Mathf.Max(pullParams.ClipTop - pullParams.ContentTop, 0);
            _dragInited = true;
            _pullStartPosition = _transform.localPosition;
        }

        private void Update()
        {
            UpdatePullToRefresh();
        }

        private void UpdatePullToRefresh()
        {
            if (!_dragInited)
                return;
            
            if (_dragStartClipOffset < 0)
            {
                return;
            }
            
            PullParams pullParams = GetPullParams(_dragStartClipOffset);
            UpdatePullMarker(pullParams);

            // This fires once per refresh, because _refreshInProgress stays true until
            // ResetScrollView clears it.
            if (_scrollView.isDragging && !_refreshInProgress && pullParams.Distance >= PullToRefreshThreshold)
            {
                _refreshInProgress = true;
                _beforePullBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
                // Clearing the touch's dragged and pressed targets, releasing the press, zeroing
                // momentum and disabling the view stop further drag input. Leaving the view
                // unrestricted keeps it from springing back while the refresh runs.
                if (UICamera.currentTouch != null)
                {
                    UICamera.currentTouch.dragged = null;
                    UICamera.currentTouch.pressed = null;
                }
                _scrollView.IsUnrestrictedWithinBounds = true;
                _scrollView.currentMomentum = Vector3.zero;
                _scrollView.Press(false);
                _scrollView.enabled = false;
                
                OnPullToRefresh();
            }
        }

        private void UpdatePullMarker(PullParams pullParams)
        {
            if (pullParams.Distance < ShowMarkerThreshold)
            {
                HideMarker();
                return;
            }
            
            // The marker fades in only on the frame it first passes the threshold during an active
            // drag, so content drifting back past it without a drag does not show it again.
            if (_markerVisiblePrevFrame == false && _scrollView.isDragging)
            {
                ShowMarker();
            }

            if (_refreshInProgress)
            {
                // While refreshing, the marker spins at a fixed 500 degrees per second instead of
                // tracking the pull.
                _markerTransform.localRotation = Quaternion.Euler(0, 0,
                    _markerTransform.localRotation.eulerAngles.z + 500f * Time.deltaTime);
            }
            else
            {
                // Example: thresholds 50 and 150 with a distance of 100 give progress 0.5. That
                // makes the scale 0.75 with base 0.5, the rotation 180 degrees and the inner width
                // 35 for widths 20 to 50, and places the marker a third of the distance below its
                // spot under the clip top.
                float markerProgress = Mathf.Clamp01(
                    (pullParams.Distance - ShowMarkerThreshold) /
                    (PullToRefreshThreshold - ShowMarkerThreshold)
                );
                float scaleFactor = MarkerBaseScale + (1f - MarkerBaseScale) * markerProgress;
                float dy = pullParams.ClipTop - PullMarker.height / 2f - pullParams.Distance / 3f;
                _markerTransform.localPosition = new Vector3(_markerStartPos.x, dy, 0);
                _markerTransform.localRotation = Quaternion.Euler(0, 0, 360 * markerProgress);
                _markerTransform.localScale = new Vector3(scaleFactor, scaleFactor, 1);
                InnerMarker.width = Mathf.RoundToInt((InnerSpriteMaxWidth - InnerSpriteMinWidth) * markerProgress + InnerSpriteMinWidth);
            }

            _markerVisiblePrevFrame = PullMarker.gameObject.activeSelf;
        }

        private void ShowMarker()
        {
            PullMarker.gameObject.SetActive(true);
            PullMarker.alpha = 0;
            // Keeps the current spot so HideMarker can put the marker back there.
            _markerStartPos = PullMarker.transform.localPosition;

            foreach (var tween in _markerTweens)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }

        private void HideMarker()
        {
            PullMarker.transform.localPosition = _markerStartPos;
            PullMarker.gameObject.SetActive(false);
        }

        public void ResetScrollView()
        {
            // Content height added during the refresh shifts the pull start upward, and that y
            // divided by the new content height becomes the vertical drag amount. Example: height
            // going from 1000 to 1500 with a start y of 0 gives y 500 and an amount of 0.33.
            var afterBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
            var dist = afterBounds.size.y - _beforePullBounds.size.y;
            var moveVector = _pullStartPosition + Vector3.up * dist;
            var dragProgress = moveVector.y / afterBounds.size.y;
            _scrollView.enabled = true;
            _scrollView.DisableSpring();
            _scrollView.SetDragAmount(0, dragProgress, false);
            _scrollView.IsUnrestrictedWithinBounds = false;
            _refreshInProgress = false;
            HideMarker();
        }

        private PullParams GetPullParams(float clipOffset = 0)
        {
            // Adds the clip offset, the base clip region's x and y and half its width and height
            // to the panel position; the resulting y is reported as ClipTop.
            var viewLocalPos = (Vector2) _transform.localPosition + _panel.clipOffset;
            var viewClipRegion = viewLocalPos + new Vector2(_panel.baseClipRegion.x, _panel.baseClipRegion.y);
            var viewClipCenter = viewClipRegion + new Vector2(_panel.baseClipRegion.z / 2f, _panel.baseClipRegion.w / 2f);

            var contentBounds = NGUIMath.CalculateRelativeWidgetBounds(_transform.parent, _transform);
            var contentTopY = contentBounds.center.y + contentBounds.extents.y;

            // The distance is positive when the content top lies below that y, less the offset
            // recorded at drag start.
            float pullDistance = viewClipCenter.y - contentTopY - clipOffset;

            return new PullParams()
            {
                Distance = pullDistance,
                ClipTop = viewClipCenter.y,
                ContentTop = contentTopY
            };
        }
    }
}
