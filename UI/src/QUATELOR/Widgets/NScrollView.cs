/*
 * Extends the NGUI scroll view with deferred centering and position-restore requests, optional
 * bounds taken from a single widget, and its own drag, press and bounds-restriction handling.
 * Update watches the panel size and replays a pending centering call as a spring each frame.
 * LateUpdate runs a short countdown that then applies the pending centering or a bounds
 * restriction, and it initializes the centering script once. Positions are saved as a local
 * position plus a clip offset and restored either instantly or through a SpringPanel, waiting for
 * OnEnable if the object is inactive. SetScrollState switches widget position rounding between
 * scrolling and rest.
 */
using System;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using Core.ErrorHandling;
using UnityEngine;
using Core.Utilities.Other;

namespace QUATELOR.Widgets
{
    public class NScrollView : UIScrollView
    {
        /// <summary>
        /// When set, a change in panel size refreshes the cached size and the centering script, and
        /// forces bounds to be recalculated.
        /// </summary>
        public bool UpdateDimensionsOnResize;
        /// <summary>
        /// OnEnable uses this only when no primary saved position is waiting to be restored on
        /// enable.
        /// </summary>
        public bool ResetPositionOnEnable = true;
        /// <summary>
        /// When set, a resize calls OnPanelChangedSize, and that frame skips the pending centering
        /// replay in Update.
        /// </summary>
        public bool ResetOnChangeSize = true;
        /// <summary>
        /// Press clears the cached bounds when this is set, so shouldMove and the restriction see
        /// current content.
        /// </summary>
        public bool InvalidateBoundsOnPress = true;
        /// <summary>
        /// Makes the bounds getter use QUATELORMathHelper over this transform; this takes
        /// precedence over the forced bounds widget.
        /// </summary>
        public bool IgnoreItemsContentWithTag;
        /// <summary>
        /// When set, widget position rounding is switched off while scrolling is active.
        /// </summary>
        public bool DisablePositionRounding;
        /// <summary>
        /// When set, the RestrictWithinBounds override does nothing and returns true, and Press
        /// skips the restriction on its downward check.
        /// </summary>
        public bool IsUnrestrictedWithinBounds;

        //For stretching measure:
        private Vector2 _cachedSize = Vector2.zero;
        /// <summary>
        /// Set in OnDisable with the non-scrolling axis zeroed; ResetToLastPosition applies it.
        /// </summary>
        private Vector3 _lastPosition = Vector3.zero;
        /// <summary>
        /// Stays null until the first OnDisable, so ResetToLastPosition does nothing before then.
        /// </summary>
        private Vector2? _lastOffset;
        
        /// <summary>
        /// RefreshCenteringScript enables this only when ShouldNotSnapToTop is false, that is, when
        /// the content does not overflow.
        /// </summary>
        [SerializeField]
        private UICenterOnChild _centeringScript;
        /// <summary>
        /// When set, bounds are measured from this widget, and ShouldNotSnapToTop compares the clip
        /// size with the widget's width or height.
        /// </summary>
        [SerializeField]
        private UIWidget _forcedBoundsWidget;

        /// <summary>
        /// Set by deferred centering and by content changes; LateUpdate turns it into the restrict
        /// countdown, unless a drag is in progress.
        /// </summary>
        private bool _restrictWithinBoundsOnLateUpdate;

        /// <summary>
        /// Snapshot of local position and clip offset, together with the restore options kept for
        /// when the restore is deferred until OnEnable.
        /// </summary>
        public class CachedPositionCall
        {
            public Vector3 Position;
            public Vector2 Offset;
            /// <summary>
            /// Set by RestorePosition when the object is inactive, so that OnEnable performs the
            /// restore.
            /// </summary>
            public bool RestoreOnEnable;
            public float SpringStrength;
            public bool RestrictWithinBoundsImmediately = true;
            public bool RestrictWithinBounds = true;

            public CachedPositionCall(Vector3 position, Vector2 offset)
            {
                Position = position;
                Offset = offset;
            }
        }

        /// <summary>
        /// Arguments of a deferred CenterOn, replayed by Update every frame and once more by
        /// LateUpdate when the countdown ends.
        /// </summary>
        public class CachedCenteringCall
        {
            public UIWidget CenterOnWidget;
            public Vector2 Offset;
            public UIWidget.Pivot Pivot;
            public float SpringStrength;

            public CachedCenteringCall(UIWidget centerOnWidget, Vector2 offset, UIWidget.Pivot pivot, float springStrength = 8f)
            {
                CenterOnWidget = centerOnWidget;
                Offset = offset;
                Pivot = pivot;
                SpringStrength = springStrength;
            }
        }

        /// <summary>
        /// Null when no centering is pending; CenterOnWidget and ResetCenteringCall clear it.
        /// </summary>
        private CachedCenteringCall _cachedCenteringCall;
        
        /// <summary>
        /// Primary snapshot, restored instantly by RestorePosition.
        /// </summary>
        private CachedPositionCall _cachedPositionCall;
        /// <summary>
        /// Secondary snapshot, restored with a spring. While it exists, Drag and Press skip their
        /// bounds restriction and Press skips recentering.
        /// </summary>
        private CachedPositionCall _cachedPositionCallSecondary;
        /// <summary>
        /// Reports only the secondary snapshot, not the primary one.
        /// </summary>
        public bool HasCachedPosition { get { return _cachedPositionCallSecondary != null; } }
        
        public event Action OnDragFinishedAbove;
        public event Action OnDragFinishedBelow;
        public event SpringPanel.OnFinished OnCenteringClosingIn;
        public event SpringPanel.OnFinished OnCenteringFinished;

        /// <summary>
        /// Tolerance in units added to each side of the clip region in shouldMove. Content that
        /// overflows by two units or less still counts as fitting.
        /// </summary>
        private const int WorkaroundForDisablingDragOnFits = 2;
        
        /// <summary>
        /// Holds the spring last started by CenterOn; it is disabled before new centering so an old
        /// spring does not keep moving the panel.
        /// </summary>
        public SpringPanel SpringPanel;

        /// <summary>
        /// When true, LateUpdate keeps the pending centering call after applying it, until
        /// ResetCenteringCall or a new CenterOnWidget replaces it.
        /// </summary>
        private bool _manualResetCenteringCall;

        private bool _initialized;
        
        /// <summary>
        /// LateUpdate arms the countdown with this value and acts when the post-decrement reads
        /// zero, on the third LateUpdate counting the arming one.
        /// </summary>
        private const int FramesBeforeRestrict = 2;
        /// <summary>
        /// -1 means idle. The field starts at 0, so the very first LateUpdate applies a pending
        /// centering or a restriction.
        /// </summary>
        private int _waitForFramesBeforeRestrict;


        /// <summary>
        /// True when the content overflows the clip region on a movable axis;
        /// RefreshCenteringScript enables the centering script only when this is false.
        /// </summary>
        public bool ShouldNotSnapToTop
        {
            get
            {
                Vector4 cr = panel.finalClipRegion;

                // With a forced bounds widget, only sizes are compared: a movable axis whose clip
                // size covers the widget returns false, otherwise true.
                if (_forcedBoundsWidget != null)
                {
                    //HACK: for now we can check only canMoveHorizontally/canMoveVertically since ReceivedBonus scoreboard does not set rigidity, so instead only one can move at a time
                    if (canMoveHorizontally && cr.z >= _forcedBoundsWidget.width)
                    {
                        return false;
                    }

                    if (canMoveVertically && cr.w >= _forcedBoundsWidget.height)
                    {
                        return false;
                    }

                    return true;
                }

                // A zero clip size falls back to the full screen dimension. Otherwise this is half
                // the clip size, e.g. a clip height of 400 gives hh 200.
                var hw = cr.z == 0f ? Screen.width : cr.z * 0.5f;
                var hh = cr.w == 0f ? Screen.height : cr.w * 0.5f;
                Bounds b = bounds;

                if (canMoveHorizontally)
                {
                    if (b.min.x < cr.x - hw)
                    {
                        return true;
                    }

                    if (b.max.x > cr.x + hw)
                    {
                        return true;
                    }
                }

                if (canMoveVertically)
                {
                    // Vertically, only the heights are compared: content 450 tall in a 400 tall
                    // clip overflows, wherever it sits.
                    if (b.max.y - b.min.y > 2f*hh)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Drag is always allowed unless disableDragIfFits is set. In that case, content must pass
        /// a clip edge on a movable axis by more than the tolerance.
        /// </summary>
        protected override bool shouldMove
        {
            get
            {
                if (!disableDragIfFits)
                {
                    return true;
                }

                if (mPanel == null)
                {
                    mPanel = GetComponent<UIPanel>();
                }

                // The panel is fetched lazily, because Press may evaluate this before mPanel is
                // set.
                Vector4 cr = mPanel.finalClipRegion;
                Bounds b = bounds;

                float hx = cr.z == 0f ? Screen.width : cr.z * 0.5f;
                float hy = cr.w == 0f ? Screen.height : cr.w * 0.5f;

                if (canMoveHorizontally)
                {
                    // Example: a clip centred at x 0 with width 400 allows content min.x down to
                    // -202 before horizontal drag is enabled.
                    if (b.min.x < cr.x - hx - WorkaroundForDisablingDragOnFits)
                    {
                        return true;
                    }

                    if (b.max.x > cr.x + hx + WorkaroundForDisablingDragOnFits)
                    {
                        return true;
                    }
                }

                if (canMoveVertically)
                {
                    if (b.min.y < cr.y - hy - WorkaroundForDisablingDragOnFits)
                    {
                        return true;
                    }

                    if (b.max.y > cr.y + hy + WorkaroundForDisablingDragOnFits)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        private void Update()
        {
            // Compared against the size cached by UpdateCachedSize; the cached size starts at
            // zero, so the first Update with a sized panel counts as a change.
            bool changedDimensions = Mathf.Abs(_cachedSize.x - panel.width) > float.Epsilon || Mathf.Abs(_cachedSize.y - panel.height) > float.Epsilon;

            // changedDimensions is computed before this block refreshes the cache, so
            // ResetOnChangeSize still sees the same resize below.
            if (UpdateDimensionsOnResize && changedDimensions)
            {
                UpdateCachedSize();
                RefreshCenteringScript();
				// Clearing this makes the overridden bounds getter recompute instead of returning
				// mBounds.
				mCalculatedBounds = false;
            }

            if (ResetOnChangeSize && changedDimensions)
            {
                OnPanelChangedSize();
            }
            else if (_cachedCenteringCall != null)
            {
                // Each frame without a resize, the spring target is recomputed from the widget's
                // current corners and the spring is started again.
                CenterOn(_cachedCenteringCall.CenterOnWidget, false, _cachedCenteringCall.Offset, _cachedCenteringCall.Pivot, _cachedCenteringCall.SpringStrength);
            }
        }
        
        public void SetForcedBoundsWidget(UIWidget widget)
        {
            _forcedBoundsWidget = widget;
        }

        /// <summary>
        /// Without a forced widget or the tag flag this is the base bounds. Otherwise the result is
        /// cached in mBounds until mCalculatedBounds is cleared by a resize, a press or a content
        /// change.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                if (_forcedBoundsWidget == null && !IgnoreItemsContentWithTag)
                {
                    return base.bounds;
                }

                if (!mCalculatedBounds)
                {
                    mCalculatedBounds = true;
                    mTrans = this.transform;
                    if (IgnoreItemsContentWithTag)
                    {
                        mBounds = QUATELORMathHelper.CalculateRelativeWidgetBounds(mTrans, mTrans);
                    }
                    else
                    {
                        mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, _forcedBoundsWidget.transform);
                    }
                }

                return mBounds;
            }
        }
        
        /// <summary>
        /// Call this after content or size changes so the centering script reflects whether the
        /// content still fits.
        /// </summary>
        public void RefreshCenteringScript()
        {
            if (_centeringScript != null)
            {
                _centeringScript.enabled = !ShouldNotSnapToTop;
            }
        }
        
        /// <summary>
        /// Immediate centering applies at once. Otherwise the call is stored, Update springs toward
        /// it, and the LateUpdate countdown applies it again.
        /// </summary>
        public void CenterOnWidget(UIWidget target, bool immediately, Vector2 offset, bool manualReset = false, UIWidget.Pivot pivot = UIWidget.Pivot.Center, float springStrength = 8f)
        {
            _manualResetCenteringCall = manualReset;
            if (SpringPanel != null)
            {
                SpringPanel.enabled = false;
            }
            // Any earlier pending centering is dropped, so only the newest request is replayed.
            _cachedCenteringCall = null;
            
            if (immediately)
            {
                CenterOn(target, true, offset, pivot, springStrength);
            }
            else
            {
                // Arms the countdown, which ends by replaying the centering once more and clearing
                // it unless manualReset is set.
                _restrictWithinBoundsOnLateUpdate = true;
                _cachedCenteringCall = new CachedCenteringCall(target, offset, pivot, springStrength);
            }
        }

        /// <summary>
        /// Resets the scroll position, caches the panel size, optionally recenters through
        /// centerOnChild, and re-evaluates whether the centering script is enabled.
        /// </summary>
        public void OnContentRefreshed(Transform centerOnObject = null)
        {
            if (_centeringScript != null)
            {
                // The centering script's object is inactive during the reset, so its OnDisable and
                // OnEnable run around ResetPosition.
                _centeringScript.gameObject.SetActive(false);
                ResetPosition();
                _centeringScript.gameObject.SetActive(true);
            }
            else
            {
                ResetPosition();
            }

            // Caching the size here keeps Update from treating the refreshed layout as a resize.
            UpdateCachedSize();
            if (centerOnChild != null)
            {
                if (centerOnObject != null)
                {
                    // The position is reset again before centering on the given object instantly.
                    ResetPosition();
                    centerOnChild.CenterOn(centerOnObject, true);
                }
                else
                {
                    centerOnChild.Recenter(false);
                }
            }

            RefreshCenteringScript();
        }

        /// <summary>
        /// Inspector context-menu entry for a manual content refresh.
        /// </summary>
        [ContextMenu("OnContentRefreshed")]
        public void RefreshContent()
        {
            OnContentRefreshed(null);
        }
        
        private void UpdateCachedSize()
        {
            _cachedSize.x = panel.width;
            _cachedSize.y = panel.height;
        }

        /// <summary>
        /// A primary snapshot marked for restore takes precedence over ResetPositionOnEnable; the
        /// secondary snapshot is then handled independently.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            if (_cachedPositionCall != null && _cachedPositionCall.RestoreOnEnable)
            {
                RestorePosition(_cachedPositionCall.RestrictWithinBounds, _cachedPositionCall.RestrictWithinBoundsImmediately);
            }
            else if (ResetPositionOnEnable)
            {
                ResetPosition();
            }
            
            // register for restoring secondary only after enabled
            if (_cachedPositionCallSecondary != null && _cachedPositionCallSecondary.RestoreOnEnable)
            {
                RestorePositionSecondary();
            }
        }

        /// <summary>
        /// Movement stopping calls SetScrollState(false), which restores position rounding.
        /// </summary>
        private void Start()
        {
            onStoppedMoving += OnStoppedMoving;
        }
        
        /// <summary>
        /// Each frame, this keeps the scroll state on while dragging, runs the restrict countdown,
        /// and performs one-time initialization on the first call.
        /// </summary>
        protected override void LateUpdate()
        {
            if (isDragging)
            {
                // being dragged may change clip only w/o SS, hack for SS
                SetScrollState(true);
            }

            base.LateUpdate();
            
            if (_restrictWithinBoundsOnLateUpdate)
            {
                _restrictWithinBoundsOnLateUpdate = false;
                
                // we are allowed to execute restriction if currently not dragging
                if (!isDragging)
                {
                    _waitForFramesBeforeRestrict = FramesBeforeRestrict;
                }
            }

            // The countdown runs even while dragging once armed; only the arming is blocked during
            // a drag.
            if (_waitForFramesBeforeRestrict >= 0)
            {
                if (_waitForFramesBeforeRestrict-- == 0)
                {
                    if (_cachedCenteringCall != null)
                    {
                        CenterOn(_cachedCenteringCall.CenterOnWidget, false, _cachedCenteringCall.Offset, _cachedCenteringCall.Pivot, _cachedCenteringCall.SpringStrength);
                        
                        // Without manual reset the call is consumed here, so Update stops
                        // replaying it.
                        if (!_manualResetCenteringCall)
                        {
                            _cachedCenteringCall = null;
                        }
                    }
                    else
                    {
                        // Non-instant restriction, so out-of-bounds content springs back.
                        RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);   
                    }
                }
            }

            if (_initialized)
            {
                return;
            }

            // _initialized is set after this call, so initialization is tried on the first
            // LateUpdate only.
            SafeInvokers.Safe(InitializeInternal);
            _initialized = true;
        }
        
        private void InitializeInternal()
        {
            if (_centeringScript != null)
            {
                // Anchors of all children, inactive ones included, are updated before
                // RefreshCenteringScript measures the content.
                foreach (UIWidget child in _centeringScript.GetComponentsInChildren<UIWidget>(true))
                {
                    child.UpdateAnchors();   
                }
            }

            RefreshCenteringScript();
        }
        
        /// <summary>
        /// Drops the pending centering and springs the content back inside the bounds.
        /// </summary>
        public void ResetCenteringCall()
        {
            _cachedCenteringCall = null;
            RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
        }

        private void OnStoppedMoving()
        {
            SetScrollState(false);
        }

        /// <summary>
        /// Called with true on each dragging frame and with false when movement stops or the view
        /// is disabled.
        /// </summary>
        private void SetScrollState(bool scrollActive)
        {
            if (mPanel != null)
            {
                // Rounding stays on unless DisablePositionRounding is set and scrolling is active;
                // only that one combination turns it off.
                mPanel.roundWidgetPositions = !DisablePositionRounding || !scrollActive;
            }

            // Only activation calls UnlockFps; deactivation does not reverse it here.
            if (scrollActive)
            {
                QUATELORHelper.UnlockFps();
            }
        }
        
        /// <summary>
        /// Records the clip offset and local position before the base class disables the view.
        /// </summary>
        protected override void OnDisable()
        {
            var cr = panel.clipOffset;

            // save position for stretching measure
            _lastPosition = mTrans.localPosition;

            // Any view that can move horizontally keeps only x, even if it can also move
            // vertically; vertical-only views keep only y.
            if (canMoveHorizontally)
            {
                cr.y = 0;
                _lastPosition.y = 0f;
            }
            else
            {
                cr.x = 0f;
                _lastPosition.x = 0f;
            }

            // The clip offset, with the non-scrolling axis zeroed, is later restored as the clip
            // offset.
            _lastOffset = cr;

            SetScrollState(false);
            
            base.OnDisable();
        }
        
        /// <summary>
        /// Reapplies the snapshot taken in the last OnDisable; it does nothing if the view has
        /// never been disabled.
        /// </summary>
        public void ResetToLastPosition()
        {
            if (!_lastOffset.HasValue)
            {
                return;
            }
			
            panel.clipOffset = _lastOffset.Value;
            mTrans.localPosition = _lastPosition;
        }
        
        /// <summary>
        /// x and y are a target centre for the clip region in panel space, clamped so that the clip
        /// stays inside the content bounds.
        /// </summary>
        public void SetAbsoluteDragAmmount(float x, float y, bool updateScrollbars)
        {
            DisableSpring();

            Bounds b = bounds;
            
            // Bounds with zero width or height leave nothing to clamp against, so the call returns
            // after stopping the spring.
            if (b.min.x == b.max.x || b.min.y == b.max.y)
            {
                return;
            }

            Vector4 cr = panel.finalClipRegion;

            // Example: bounds x from -100 to 500 with a clip width of 200 give hw 100, so the
            // centre is allowed from 0 to 400; a request of 450 becomes 400.
            float hw = cr.z*0.5f;
            float hh = cr.w*0.5f;

            float minx = b.min.x + hw;
            float maxx = b.max.x - hw;
            float miny =  b.min.y + hh;
            float maxy =  b.max.y - hh;

            // If the clip is wider than the content, minx exceeds maxx and the second clamp wins,
            // giving maxx; vertically the order makes miny win.
            if (x < minx) x = minx;
            if (x > maxx) x = maxx;

            if (y > maxy) y = maxy;
            if (y < miny) y = miny;
            
            // The transform moves opposite to the clip change, so content and clip shift together.
            // With scrollbar updates requested, only the clip offset changes.
            if (!updateScrollbars)
            {
                Vector3 pos = mTrans.localPosition;
                if (canMoveHorizontally) pos.x += cr.x - x;
                if (canMoveVertically) pos.y += cr.y - y;
                mTrans.localPosition = pos;
            }

            if (canMoveHorizontally) cr.x = x;
            if (canMoveVertically) cr.y = y;

            // clipOffset is relative to the base clip region, so the base centre is subtracted
            // from the absolute centre.
            Vector4 bcr = panel.baseClipRegion;
            panel.clipOffset = new Vector2(cr.x - bcr.x, cr.y - bcr.y);

            if(updateScrollbars)
            {
                // Bounds are recalculated for the scrollbars only when no touch currently owns the
                // drag (mDragID -10).
                UpdateScrollbars(mDragID == -10);
            }
        }

        /// <summary>
        /// Caches the new size and resets the position, unless centerOnChild is present.
        /// </summary>
        private void OnPanelChangedSize()
        {
            UpdateCachedSize();

            //CenterOnChild fixes its own invalid bounds after changing position
            if (centerOnChild != null)
            {
                return;
            }
            
            ResetPosition();
        }

        /// <summary>
        /// Drag the object along the specified delta.
        /// </summary>
        public void Drag(Vector2 dragAmount)
        {
            // Drags are ignored under the controller scheme.
            if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
            {
                return;
            }

            if (enabled &&
                NGUITools.GetActive(gameObject) && mShouldMove)
            {
                // -10 marks that no touch owns the drag; the first dragging touch claims it, and
                // Press releases it.
                if (mDragID == -10)
                {
                    mDragID = UICamera.currentTouchID;
                }

                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;

                if (smoothDragStart && !mDragStarted)
                {
                    mDragStarted = true;
                    mDragStartOffset = UICamera.currentTouch.totalDelta;

                    if (onDragStarted != null) onDragStarted();
                }

                // With smooth drag start, the offset captured at the first drag is subtracted from
                // the pointer position.
                Ray ray = smoothDragStart
                    ? UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos - mDragStartOffset)
                    : UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);

                float dist = 0f;

                // The raycast only updates mLastPos; the movement itself comes from dragAmount,
                // e.g. (30, 0) becomes a world offset of (0.1, 0, 0).
                if (mPlane.Raycast(ray, out dist))
                {
                    Vector3 currentPos = ray.GetPoint(dist);
                    Vector3 offset = dragAmount * 0.003333333f; // To reproduce drags from Unity 4.3
                    mLastPos = currentPos;

                    if (offset.x != 0f || offset.y != 0f || offset.z != 0f)
                    {
                        // The offset is converted to local space so the axis masks apply along the
                        // scroll view's own axes, and then converted back.
                        offset = mTrans.InverseTransformDirection(offset);

                        if (movement == Movement.Horizontal)
                        {
                            offset.y = 0f;
                            offset.z = 0f;
                        }
                        else if (movement == Movement.Vertical)
                        {
                            offset.x = 0f;
                            offset.z = 0f;
                        }
                        else if (movement == Movement.Unrestricted)
                        {
                            offset.z = 0f;
                        }
                        else
                        {
                            offset.Scale(customMovement);
                        }

                        offset = mTrans.TransformDirection(offset);
                    }

                    // Without a drag effect no momentum builds; otherwise the momentum moves about
                    // two-thirds of the way toward itself plus the scaled offset.
                    if (dragEffect == DragEffect.None)
                    {
                        mMomentum = Vector3.zero;
                    }
                    else
                    {
                        mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset*(0.01f*momentumAmount), 0.67f);
                    }

                    // With iOS emulation and spring, movement and momentum are halved once the
                    // content is more than one unit out of bounds.
                    if (iOSDragEmulation && dragEffect == DragEffect.MomentumAndSpring)
                    {
                        Vector3 constraint = panel.CalculateConstrainOffset(bounds.min, bounds.max);

                        if (constraint.magnitude > 1f)
                        {
                            MoveAbsolute(offset*0.5f);
                            mMomentum *= 0.5f;
                        }
                        else
                        {
                            MoveAbsolute(offset);
                        }
                    }
                    else
                    {
                        MoveAbsolute(offset);
                    }

                    // Restriction during the drag is instant and applies only without spring, and
                    // only while no secondary snapshot is pending.
                    if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring && _cachedPositionCallSecondary == null)
                    {
                        RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
                    }
                }
            }
        }

        /// <summary>
        /// Stops any coasting from the last drag.
        /// </summary>
        public void RemoveMomentum()
        {
            mMomentum = Vector3.zero;
        }

        /// <summary>
        /// Forces a bounds recount and arms the restrict countdown in LateUpdate.
        /// </summary>
        public void OnScrollBackToContentAfterContentChange()
        {
            mCalculatedBounds = false;
            _restrictWithinBoundsOnLateUpdate = true;
        }
        
        public override void Press(bool pressed)
        {
            // Release handling runs before the controller-scheme check, so the finished events
            // fire under every scheme.
            if (!pressed)
            {
                //if we decided to snap, do not execute callbacks if already following the centeringScript
                var cr = panel.finalClipRegion;
                var b = bounds;
                var hh = cr.w == 0f ? Screen.height : cr.w * 0.5f;

                // goingOutUp: the content top is at or below the clip top. goingOutDown: the
                // content bottom is at or above the clip bottom. Content shorter than the clip
                // sets both.
                bool goingOutUp = (b.max.y <= cr.y + hh);
                bool goingOutDown =  (b.min.y >= cr.y - hh);
                    
                if (goingOutUp || goingOutDown && !IsUnrestrictedWithinBounds)
                {
                    if (_cachedPositionCallSecondary == null)
                    {
                        RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
                    }
                }

                // When both are true, only OnDragFinishedBelow fires.
                if (OnDragFinishedBelow != null && goingOutDown)
                {
                    OnDragFinishedBelow();
                }
                else if (OnDragFinishedAbove != null && goingOutUp)
                {
                    OnDragFinishedAbove();
                }
            }

            if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
            {
                return;
            }

            // A new press clears the smooth-start state, so the next drag captures a fresh offset.
            if (smoothDragStart && pressed)
            {
                mDragStarted = false;
                mDragStartOffset = Vector2.zero;
            }

            if (enabled && NGUITools.GetActive(gameObject))
            {
                // Only the touch that owns the drag releases it.
                if (!pressed && mDragID == UICamera.currentTouchID)
                {
                    mDragID = -10;
                }

                if (InvalidateBoundsOnPress)
                {
                    mCalculatedBounds = false;
                }

                // shouldMove is re-evaluated on every press; when it is false, the rest of the
                // press handling is skipped.
                mShouldMove = shouldMove;
                if (!mShouldMove)
                {
                    return;
                }

                mPressed = pressed;

                if (pressed)
                {
                    // Pressing stops momentum, scrolling and any spring, so the content follows
                    // the touch from rest.
                    mMomentum = Vector3.zero;
                    mScroll = 0f;
                    DisableSpring();
                    mLastPos = UICamera.lastWorldPosition;
                    // The drag plane passes through the pressed world point and faces along the
                    // scroll view's back axis.
                    mPlane = new Plane(mTrans.rotation*Vector3.back, mLastPos);
                    var clipOffset = panel.clipOffset;
                    // The clip offset and local position are rounded together, keeping whole-unit
                    // positions while they stay consistent with each other.
                    clipOffset.x = Mathf.Round(clipOffset.x);
                    clipOffset.y = Mathf.Round(clipOffset.y);
                    panel.clipOffset = clipOffset;
                    var lp = mTrans.localPosition;
                    lp.x = Mathf.Round(lp.x);
                    lp.y = Mathf.Round(lp.y);
                    mTrans.localPosition = lp;

                    if (!smoothDragStart)
                    {
                        mDragStarted = true;
                        mDragStartOffset = Vector2.zero;
                        if (onDragStarted != null) onDragStarted();
                    }
                }
                else if (centerOnChild != null && centerOnChild.enabled && _cachedPositionCallSecondary == null)
                {
                    centerOnChild.Recenter(true);
                }
                else
                {
                    //This check has been moved from Update, so dragging will cause for immediate movement instead of smooth following the bounds
                    if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None && _cachedPositionCallSecondary == null)
                    {
                        // Instant only when there is no drag effect; otherwise the content springs
                        // back.
                        RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
                    }
                    
                    if (mDragStarted && onDragFinished != null)
                    {
                        onDragFinished();
                    }

                    if (!mShouldMove && onStoppedMoving != null)
                    {
                        onStoppedMoving();
                    }
                }
            }
        }

        /// <summary>
        /// RestrictWithinBounds is overridden so that IsUnrestrictedWithinBounds disables every
        /// restriction path, including those in the base class.
        /// </summary>
        public override bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
        {
            if (IsUnrestrictedWithinBounds)
            {
                return true;
            }
            
            return base.RestrictWithinBounds(instant, horizontal, vertical);
        }
        
        /// <summary>
        /// Inspector context-menu entry; applies an instant restriction on the movable axes.
        /// </summary>
        [ContextMenu("Restrict Within Bounds")]
        public void RestrictWithinBounds()
        {
            RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
        }

        /// <summary>
        /// Replaces any earlier primary snapshot.
        /// </summary>
        public void SavePosition()
        {
            // The current clip offset is stored and later restored as the clip offset.
            _cachedPositionCall = new CachedPositionCall(mTrans.localPosition, panel.clipOffset);
        }

        /// <summary>
        /// Stores the local position and the x and y of finalClipRegion; the spring strength is
        /// used when this snapshot is restored.
        /// </summary>
        public void SavePositionSecondary(float springStrength = 8f)
        {
            _cachedPositionCallSecondary = new CachedPositionCall(mTrans.localPosition, panel.finalClipRegion)
            {
                SpringStrength = springStrength
            };
        }

        /// <summary>
        /// The primary snapshot is restored instantly.
        /// </summary>
        public void RestorePosition(bool restrictWithinBounds = true, bool restrictWithinBoundsImmediately = true)
        {
            RestorePosition(restrictWithinBounds, restrictWithinBoundsImmediately, ref _cachedPositionCall, true);
        }

        /// <summary>
        /// The secondary snapshot is restored by a spring, with no restriction afterwards.
        /// </summary>
        public void RestorePositionSecondary()
        {
            RestorePosition(false, false, ref _cachedPositionCallSecondary, false);
        }
        
        /// <summary>
        /// Takes the snapshot by ref so it can be cleared, which means each snapshot is restored at
        /// most once.
        /// </summary>
        private void RestorePosition(bool restrictWithinBounds, bool restrictWithinBoundsImmediately, ref CachedPositionCall cachedPositionCall, bool immediately)
        {
            if (cachedPositionCall == null)
            {
                return;
            }

            // An inactive object cannot run the spring, so the options are stored and OnEnable
            // performs the restore.
            if (!gameObject.activeInHierarchy)
            {
                cachedPositionCall.RestoreOnEnable = true;
                cachedPositionCall.RestrictWithinBounds = restrictWithinBounds;
                cachedPositionCall.RestrictWithinBoundsImmediately = restrictWithinBoundsImmediately;
                return;
            }

            // The instant path sets the clip offset and position together so they stay consistent.
            if (immediately)
            {
                panel.clipOffset = cachedPositionCall.Offset;
                mTrans.localPosition = cachedPositionCall.Position;
            }
            else
            {
                // Axes that cannot move keep their current values, so the spring moves only along
                // scrollable axes.
                if (!canMoveHorizontally)
                {
                    cachedPositionCall.Position.x = mTrans.localPosition.x;
                    cachedPositionCall.Offset.x = mPanel.clipOffset.x;
                }
                
                if (!canMoveVertically)
                {
                    cachedPositionCall.Position.y = mTrans.localPosition.y;
                    cachedPositionCall.Offset.y = mPanel.clipOffset.y;
                }
                
                Vector3 pos = cachedPositionCall.Position;
                SpringPanel.Begin(gameObject, pos, cachedPositionCall.SpringStrength);
            }

            // Clearing the secondary snapshot here also re-enables the restrictions in Drag and
            // Press.
            cachedPositionCall = null;
            
            if (restrictWithinBounds)
            {
                RestrictWithinBounds(restrictWithinBoundsImmediately, canMoveHorizontally, canMoveVertically);
            }
        }
        
         /// <summary>
        /// Based on NGUI's implementation, but with provided pivot.
        /// </summary>

        private void CenterOn(UIWidget target, bool immediately, Vector3 offset, UIWidget.Pivot pivot, float springStrength = 8f)
        {
            //This currently does not support UniformContentEntry scroll (pivot) because of its non-symetrical position (snaps wrong)
            //However, it could still support snaps that are symetric calculations, such as bottom right (currently unused) and center
            if (pivot != UIWidget.Pivot.TopLeft && pivot != UIWidget.Pivot.Center && pivot != UIWidget.Pivot.BottomRight)
            {
                // Unsupported pivots are reported without throwing and fall back to Center.
                GameError.Silent(GameErrorType.UIErr, "Error! NScrollview's center on can not work with provided centering pivot: " + pivot);
                pivot = UIWidget.Pivot.Center;
            }
            
            // Without a target or a panel there is nothing to align.
            if (target == null || mPanel == null)
            {
                return;
            }

            Transform panelTransform = mPanel.cachedTransform;
            // NGUI world corners run bottom-left, top-left, top-right, bottom-right, so index 1 is
            // the top-left corner and index 3 is the bottom-right one.
            var targetCorners = target.worldCorners;
            var panelCorners = mPanel.worldCorners;
            
            Vector3 targetCenter;
            Vector3 panelCenter;

            switch (pivot)
            {
                case UIWidget.Pivot.TopLeft:
                    targetCenter = targetCorners[1];
                    panelCenter = panelCorners[1];
                    break;
                
                case UIWidget.Pivot.BottomRight:
                    targetCenter = targetCorners[3];
                    panelCenter = panelCorners[3];
                    break;
                
                case UIWidget.Pivot.Center:
                default:
                    targetCenter = (targetCorners[0] + targetCorners[2]) * 0.5f;
                    panelCenter = (panelCorners[2] + panelCorners[0]) * 0.5f;
                    break;
            }

            Vector3 localTarget = panelTransform.InverseTransformPoint(targetCenter);
            Vector3 localCenter = panelTransform.InverseTransformPoint(panelCenter);
            // localOffset is how far the target's pivot point lies from the panel's, in panel
            // space, minus the requested offset.
            Vector3 localOffset = localTarget - localCenter - offset;

            // Non-movable axes are zeroed so centering never shifts the content across them.
            if (!canMoveHorizontally)
            {
                localOffset.x = 0;
            }

            if (!canMoveVertically)
            {
                localOffset.y = 0;
            }

            localOffset.z = 0;

            // The spring is kept in SpringPanel so later calls can disable it; its finish
            // callbacks raise OnCenteringFinished and OnCenteringClosingIn.
            if (!immediately)
            {
                SpringPanel = SpringPanel.Begin(mPanel.cachedGameObject, panelTransform.localPosition - localOffset, springStrength);
                SpringPanel.onFinished = OnCenteringFinished;
                SpringPanel.OnClosingIn = OnCenteringClosingIn;
            }
            else
            {
                // Any running spring is stopped so it cannot override the instant move.
                if (SpringPanel != null)
                {
                    SpringPanel.enabled = false;
                }
                
                panelTransform.localPosition = panelTransform.localPosition - localOffset;
                // Example: a target at local y -300 with the panel centre at 0 moves the transform
                // up by 300 and lowers the clip offset y by 300, keeping the visible region in
                // place.
                Vector4 co = mPanel.clipOffset;
                co.x += localOffset.x;
                co.y += localOffset.y;
                mPanel.clipOffset = co;
            }
        }
    }
}
