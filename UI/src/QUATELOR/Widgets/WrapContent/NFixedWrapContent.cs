/*
 * A recycling list for NGUI scroll views that adds top and bottom padding around the list and
 * around each row, building on UIWrapContent. Start sizes the UIWidget to fit maxIndex + 1 padded
 * rows and then runs a wrap pass. Each wrap pass moves children that drift too far from the panel
 * centre to the other end of the pooled block, and hides children outside the visible area. A
 * row's data index is rebuilt from its position with the same formula that placed it, so layout
 * and UpdateItem must agree on the paddings and _offsetY. Setting MaxIndex or calling RefreshSize
 * changes the item count.
 */
namespace QUATELOR.Widgets.WrapContent {
    using System.Linq;

    using Core.Utilities.Other;

    using SA.ExtensionMethods;

    using SA.Shared.Logic.Storable.Reports;

    using UnityEngine;

    [RequireComponent( typeof( UIWidget ) )]
    public class NFixedWrapContent : UIWrapContent {
        /// <summary>
        /// Space above the first row and below the last. These count only toward the widget height
        /// and the first row's position, not toward each row's pitch.
        /// </summary>
        public float PaddingTop;
        public float PaddingBot;
        /// <summary>
        /// Gaps above and below each row. They are added to itemSize to give the vertical pitch,
        /// itemWithPaddingsSize.
        /// </summary>
        public float PaddingItemTop;
        public float PaddingItemBot;

        /// <summary>
        /// Vertical shift added to every row position and subtracted again whenever an index is
        /// read back from a position.
        /// </summary>
        protected float _offsetY;
        /// <summary>
        /// Vertical distance between consecutive rows. For example, itemSize 100 with item paddings
        /// 4 and 6 gives 110.
        /// </summary>
        protected float itemWithPaddingsSize;

        private UIWidget _widget;

        public bool IsWrapUnlimited
        {
            get { return false; }
        }

        protected UIWidget Widget
        {
            // Looks up the required UIWidget once and caches it.
            get { return _widget ?? ( _widget = GetComponent<UIWidget>() ); }
        }

        public int MaxIndex
        {
            // Setting a new count marks the next pass as first-time and reruns Start, so the size,
            // positions and item callbacks are all rebuilt.
            set
            {
                maxIndex = value;
                mFirstTime = true;
                Start();
            }
        }

        /// <summary>
        /// Puts every child back at its base slot and reinitialises it; the next wrap pass also
        /// refreshes children that do not move.
        /// </summary>
        public void Init() {
            mFirstTime = true;
            ResetChildPositions();
        }

        /// <summary>
        /// Re-raises the item callback for each child at its current position without moving
        /// anything, for example after the backing data changes.
        /// </summary>
        public void UpdateWrappedContent() {
            for ( int i = 0, imax = mChildren.Count; i < imax; ++i ) {
                Transform child = mChildren[i];
                UpdateItem( child, i );
            }
        }

        protected override void Start() {
            // Computed first because UpdateSize, ResetChildPositions, WrapContentInternal and
            // UpdateItem all use the padded pitch.
            itemWithPaddingsSize = itemSize + PaddingItemBot + PaddingItemTop;
            base.Start();
            if ( mHorizontal ) {
                Widget.UpdateAnchors();
                // The horizontal branch sizes by itemSize alone and ignores every padding field.
                Widget.SetRect( ( maxIndex + 1 ) * itemSize + transform.localPosition.y,
                                transform.localPosition.y - Widget.height / 2f,
                                ( maxIndex + 1 ) * itemSize,
                                Widget.height );
            }
            else {
                UpdateSize();
                // Lets an enclosing NScrollView react to the new content size before children are
                // wrapped against it.
                NScrollView scrollView = this.GetComponentInParent<NScrollView>( true );
                if ( scrollView != null )
                    scrollView.OnContentRefreshed( null );

                WrapContent();
            }
        }

        /// <summary>
        /// Changes the row count and resizes the widget only; children are not repositioned.
        /// </summary>
        public void RefreshSize( int newMaxIndex ) {
            maxIndex = newMaxIndex;
            UpdateSize();
        }

        /// <summary>
        /// Height is (maxIndex + 1) * pitch + PaddingTop + PaddingBot. For example, maxIndex 9,
        /// pitch 110 and paddings 10 and 10 give 1120, with the bottom edge 1120 below the local y.
        /// </summary>
        private void UpdateSize() {
            Widget.UpdateAnchors();
            var offSet = PaddingBot + PaddingTop;
            // The left and right anchor offsets are saved before SetRect and restored after it, so
            // the widget's horizontal anchoring survives the resize.
            var leftAnchorOffset = Widget.leftAnchor.absolute;
            var rightAnchorOffset = Widget.rightAnchor.absolute;
            Widget.UpdateAnchors();
            Widget.SetRect( transform.position.x - Widget.width / 2f,
                            -( maxIndex + 1 ) * itemWithPaddingsSize + transform.localPosition.y - offSet,
                            0,
                            ( maxIndex + 1 ) * itemWithPaddingsSize + offSet );

            Widget.leftAnchor.absolute = leftAnchorOffset;
            Widget.rightAnchor.absolute = rightAnchorOffset;
            Widget.UpdateAnchors();
        }

        protected override void ResetChildPositions() {
            for ( int i = 0, imax = mChildren.Count; i < imax; ++i ) {
                Transform child = mChildren[i];
                // In vertical mode, child i sits at -(i * pitch + PaddingItemTop) + _offsetY -
                // PaddingTop. For example, i = 3, pitch 110, PaddingItemTop 4, PaddingTop 10 and
                // offset 0 give -344.
                child.localPosition = mHorizontal
                                      ? new Vector3( i * itemSize - transform.localPosition.y, 0f, 0f )
                                      : new Vector3( 0f, -( i * itemWithPaddingsSize + PaddingItemTop ) + _offsetY - PaddingTop, 0f );

                UpdateItem( child, i );
            }
        }

        /// <summary>
        /// The wrap pass runs through SafeInvokers.Safe rather than being called directly.
        /// </summary>
        public override void WrapContent() {
            SafeInvokers.Safe( WrapContentInternal );
        }

        private void WrapContentInternal() {
            // Half the height of the pooled block. With 6 children at pitch 110 this is 330; a
            // child further than that from the panel centre is moved by ext, the full 660.
            var childPosition = itemWithPaddingsSize * mChildren.Count * 0.5f;
            // The vertical threshold equals childPosition, since the per-row paddings are already
            // part of itemWithPaddingsSize.
            var paddedChildPosition = childPosition;
            // Panel corners are converted into this transform's local space so they can be
            // compared with the children's localPosition.
            var panelWorldCorners = mPanel.worldCorners;
            var widgetWorldCorners = Widget.worldCorners;
            for ( int i = 0; i < 4; ++i ) {
                Vector3 corner = panelWorldCorners[i];
                corner = mTrans.InverseTransformPoint( corner );
                panelWorldCorners[i] = corner;
            }

            // Corners 0 and 2 are the bottom-left and top-right, so their midpoint is the panel
            // centre.
            Vector3 center = Vector3.Lerp( panelWorldCorners[0], panelWorldCorners[2], 0.5f );
            bool allWithinRange = true;
            float ext = childPosition * 2f;
            if ( mHorizontal ) {
                float min = panelWorldCorners[0].x - itemSize;
                float max = panelWorldCorners[2].x + itemSize;
                for ( int i = 0, imax = mChildren.Count; i < imax; ++i ) {
                    Transform child = mChildren[i];
                    if ( child == null ) {
                        Debug.LogWarning( "Null children at index " + i );
                        continue;
                    }

                    float distance = child.localPosition.x - center.x;
                    if ( distance < -childPosition ) {
                        Vector3 pos = child.localPosition;
                        pos.x += ext;
                        distance = pos.x - center.x;
                        int realIndex = Mathf.RoundToInt( pos.x / itemSize );
                        // A child is only moved if its new slot maps to an index inside
                        // minIndex..maxIndex. Otherwise it stays put and the scroll view is told
                        // to restrict within the panel.
                        if ( minIndex <= realIndex && realIndex <= maxIndex ) {
                            child.localPosition = pos;
                            UpdateItem( child, i );
                        }
                        else {
                            allWithinRange = false;
                        }
                    }
                    else if ( distance > childPosition ) {
                        Vector3 pos = child.localPosition;
                        pos.x -= ext;
                        distance = pos.x - center.x;
                        int realIndex = Mathf.RoundToInt( pos.x / itemSize );
                        if ( minIndex <= realIndex && realIndex <= maxIndex ) {
                            child.localPosition = pos;
                            UpdateItem( child, i );
                        }
                        else {
                            allWithinRange = false;
                        }
                    }
                    else if ( mFirstTime ) {
                        UpdateItem( child, i );
                    }

                    if ( !cullContent ) continue;
                    distance += mPanel.clipOffset.x - mTrans.localPosition.x;

                    // Pressed children keep their active state so a touch in progress is not cut
                    // off.
                    if ( !UICamera.IsPressed( child.gameObject ) ) {
                        bool vis = ( distance > min ) && ( distance < max );
                        NGUITools.SetActive( child.gameObject, vis, false );
                    }
                }
            }
            else {
                // The visible band is the panel extended by one itemSize at each end, so rows
                // appear just before they scroll into view.
                float min = panelWorldCorners[0].y - itemSize;
                float max = panelWorldCorners[2].y + itemSize;
                for ( int i = 0, imax = mChildren.Count; i < imax; ++i ) {
                    Transform child = mChildren[i];
                    if ( child == null ) {
                        Debug.LogWarning( "Null children at index " + i );
                        continue;
                    }

                    float distance = child.localPosition.y - center.y;
                    if ( distance < -paddedChildPosition ) {
                        Vector3 pos = child.localPosition;
                        pos.y += ext;
                        distance = pos.y - center.y;
                        // Inverts the layout formula. Continuing the example, (-344 + 10 + 4) /
                        // 110 = -3, which is negated to index 3.
                        int realIndex = -Mathf.RoundToInt( ( pos.y - _offsetY + PaddingTop + PaddingItemTop ) / itemWithPaddingsSize );
                        if ( minIndex <= realIndex && realIndex <= maxIndex ) {
                            child.localPosition = pos;
                            UpdateItem( child, i );
                        }
                        else {
                            allWithinRange = false;
                        }
                    }
                    else if ( distance > paddedChildPosition ) {
                        Vector3 pos = child.localPosition;
                        pos.y -= ext;
                        distance = pos.y - center.y;
                        int realIndex = -Mathf.RoundToInt( ( pos.y - _offsetY + PaddingTop + PaddingItemTop ) / itemWithPaddingsSize );
                        if ( minIndex <= realIndex && realIndex <= maxIndex ) {
                            child.localPosition = pos;
                            UpdateItem( child, i );
                        }
                        else {
                            allWithinRange = false;
                        }
                    }
                    else if ( mFirstTime ) {
                        UpdateItem( child, i );
                    }

                    if ( !cullContent ) continue;
                    distance += mPanel.clipOffset.y - mTrans.localPosition.y;
                    var isPressed = UICamera.IsPressed( child.gameObject );
                    if ( isPressed ) continue;
                    bool visible = ( distance > min ) && ( distance < max );
                    // A child must also lie inside the widget's own world-space bounds, which
                    // hides rows beyond the padded content area.
                    visible &= child.position.y > widgetWorldCorners[0].y && child.position.y <= widgetWorldCorners[2].y;
                    NGUITools.SetActive( child.gameObject, visible, false );
                }
            }
            // Restriction turns on only when some child could not be wrapped, meaning the list
            // reached minIndex or maxIndex.
            mScroll.restrictWithinPanel = !allWithinRange;
            mFirstTime = false;
        }

        protected override void UpdateItem( Transform item, int index ) {
            if ( !HasOnInitializeItemSubscribers() )
                return;
            // The same inversion as in the wrap pass. The vertical example yields -3 here, and it
            // is negated when passed to the callback, giving 3.
            int realIndex = mScroll.movement == UIScrollView.Movement.Vertical
                                ? Mathf.RoundToInt( ( item.localPosition.y - _offsetY + PaddingTop + PaddingItemTop ) / itemWithPaddingsSize )
                                : Mathf.RoundToInt( item.localPosition.x / itemSize );

            InvokeOnInitializeItem( item.gameObject, index, -realIndex );
        }

        /// <summary>
        /// Empty override, so the base class's OnValidate is not called.
        /// </summary>
        protected override void OnValidate() { }

        public GameObject GetReportGroupGo( Report.ReportType reportType ) {
            // Uses the report type's numeric value as a child index and returns null when there
            // are not that many children.
            return mChildren.Count > (int)reportType ? mChildren.ElementAt( (int)reportType ).gameObject : null;
        }
    }
}
