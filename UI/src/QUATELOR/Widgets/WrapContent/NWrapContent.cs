/*
 * Drives an NGUI scroll list that reuses a small pool of child items. Init builds or collects the
 * children and sizes the content widget to the full item count. WrapContentAfterReposition then
 * moves any child that lies more than half the pool length from the panel center to the other
 * side, and reports its real index through UpdateItem. No field stores a child's real index; it is
 * always worked out again from the child's local position divided by the slot size. CenterOn
 * scrolls the panel to a slot, holding the call while the object is inactive, and the
 * IndexAndOffset queries read the current position in the same slot terms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Resources.Dynamic;
using QUATELOR.Common.Deprecated;
using SA.ExtensionMethods;
using SA.Shared.Logic.Storable.Reports;
using UI.NScreens;
using UnityEngine;
using UnityEngine.Serialization;

namespace QUATELOR.Widgets.WrapContent
{
    public class NWrapContent : UIWrapContent
    {
        /// <summary>
        /// Slot index plus an offset along the scroll axis. The position queries return it and
        /// CenterOn accepts it.
        /// </summary>
        public struct IndexAndOffset
        {
            public readonly int Index;
            public readonly float Offset;

            public IndexAndOffset(int index, float offset)
            {
                Index = index;
                Offset = offset;
            }

            /// <summary>
            /// Fallback returned when a query can't be answered: slot 0 with no offset.
            /// </summary>
            public static IndexAndOffset Default()
            {
                return new IndexAndOffset(0, 0);
            }

            public override string ToString()
            {
                return $"(index:{Index}, offset:{Offset})";
            }
        }

        /// <summary>
        /// Stores a CenterOn request made while the object is inactive, so OnEnable can replay it.
        /// </summary>
        private class CenterCall
        {
            public int RealIndex;
            public bool Immediately;
            public float CustomOffset;

            public CenterCall(int realIndex, bool immediately, float customOffset)
            {
                RealIndex = realIndex;
                Immediately = immediately;
                CustomOffset = customOffset;
            }
        }

        /// <summary>
        /// Which part of a slot CenterOn brings to the panel center, and how the position queries
        /// shift their measurement to match.
        /// </summary>
        public enum AnchorPoint
        {
            TopOrLeft,
            Mid,
            BotOrRight
        }

        public bool IsHorizontal => mHorizontal;

        /// <summary>
        /// When true, slot indexes are not limited to 0..MaxIndex, culling shows every child, and
        /// CenterOn skips its clamping.
        /// </summary>
        public bool IsWrapUnlimited
        {
            get => _isWrapUnlimited;
            private set => _isWrapUnlimited = value;
        }

        /// <summary>
        /// Found or added on first access. This widget is the content rect that UpdateSize
        /// stretches to the full list length and that created items anchor to.
        /// </summary>
        public UIWidget Widget => _widget ?? (_widget = GetComponent<UIWidget>() ?? gameObject.AddComponent<UIWidget>());

        protected Transform MyTransform => Widget.cachedTransform;

        /// <summary>
        /// Space before the first slot along the scroll axis. It is added to every slot position
        /// and subtracted again when a position is turned into an index.
        /// </summary>
        [FormerlySerializedAs("PaddingTop")]
        [SerializeField] public float PaddingTopOrLeft;

        /// <summary>
        /// Space after the last slot; it is only used to lengthen the content widget in UpdateSize.
        /// </summary>
        [FormerlySerializedAs("PaddingBot")]
        [SerializeField] public float PaddingBotOrRight;

        /// <summary>
        /// Gaps on each side of an item inside its slot. Both count toward ItemWithPaddingsSize,
        /// and the leading gap shifts the item within its slot.
        /// </summary>
        [SerializeField] public float PaddingItemTopOrLeft;
        [SerializeField] public float PaddingItemBotOrRight;
        
        /// <summary>
        /// Pixel offsets for the cross-axis anchors set on created items. AnchorTopOrLeft is also
        /// the cross-axis coordinate that ResetChildPositions gives every child.
        /// </summary>
        [SerializeField] public int AnchorTopOrLeft;
        [SerializeField] public int AnchorBotOrRight;

        [SerializeField] public AnchorPoint ContentAnchorPoint = AnchorPoint.Mid;
        [SerializeField] public GameObject WrapItemPrototype;
        /// <summary>
        /// Added to the CenterOn target and subtracted from the offsets returned by
        /// GetIndexAndOffsetOfClosestToPositionElement.
        /// </summary>
        [SerializeField] private float _contentAnchorOffset;
        [SerializeField] private float _springStrength = 5f;
        [SerializeField] private bool _isWrapUnlimited;

        [SerializeField] private UIWidget _widget;

        public bool DontWrapOffscreen;

        public string WrapItemPrototypePath;

        public int MaxIndex
        {
            get => maxIndex;
            // Assigning reruns the whole Init, so the content widget, the child lists and the
            // first-pass item refresh all follow the new count. RefreshSize changes the backing
            // field without doing this.
            set
            {
                maxIndex = value;
                mFirstTime = true;
                Init();
            }
        }

        /// <summary>
        /// One slot length: itemSize plus both item paddings, recomputed on each Init. Slot n
        /// starts at PaddingTopOrLeft + n * this value.
        /// </summary>
        public float ItemWithPaddingsSize;

        /// <summary>
        /// Published from OnMove, after the base handling, each time the panel clip moves.
        /// </summary>
        public EventTrigger OnClipMove = new EventTrigger();

        private bool _isInited;
        private List<Transform> _items;
        private UIRect[] _childrenRects;
        private CenterCall _cachedCenterCall;

        private SpringPanel _springPanel;
        /// <summary>
        /// Cached 1 / ItemWithPaddingsSize, so index conversions multiply instead of dividing.
        /// </summary>
        private float _itemWithPaddingsSizeReverse;

        /// <summary>
        /// Requires Init to have run, since _items is only assigned there. It adds whatever
        /// GetComponent returns, so a child without a T still takes a place in the list.
        /// </summary>
        public List<T> GetItems<T>()
        {
            var result = new List<T>();
            for (var i = 0; i < _items.Count; i++)
            {
                result.Add(_items[i].GetComponent<T>());
            }
            return result;
        }

        private void OnEnable()
        {
            // Init may already have run through MaxIndex or an explicit call; in that case it is
            // not repeated here.
            if (!_isInited)
            {
                Init();
            }

            // A held CenterOn request is replayed only once the scroll view can be cached. The
            // scroll view position is reset first, the saved index and offset are then applied,
            // and the request is dropped.
            if (_cachedCenterCall == null || !CacheScrollView()) return;
            mScroll.ResetPosition();
            CenterOn(_cachedCenterCall.RealIndex, _cachedCenterCall.Immediately, _cachedCenterCall.CustomOffset);
            _cachedCenterCall = null;
        }

        public void Init(GameObject wrapItemPrototype = null)
        {
            // Without a scroll view nothing is set up and _isInited stays false, so OnEnable tries
            // again later.
            if (!CacheScrollView()) return;
            //  Invoke init and set initial values of variables
            if (!_isInited)
            {
                mPanel.InitAnchors();
            }

            if (wrapItemPrototype != null)
            {
                WrapItemPrototype = wrapItemPrototype;
            }

            // Example: itemSize 80 with item paddings of 10 and 10 gives slots of 100.
            ItemWithPaddingsSize = itemSize + PaddingItemBotOrRight + PaddingItemTopOrLeft;
            _itemWithPaddingsSizeReverse = 1 / ItemWithPaddingsSize;

            //  If we don't have prototype-child and have no children -- log an error
            if (transform.childCount <= 0)
            {
                // Children are only created when the object has none, so a later Init, for
                // instance from the MaxIndex setter, reuses the existing ones. A missing prototype
                // is only logged, and creation still goes ahead.
                if (WrapItemPrototype == null && string.IsNullOrEmpty(WrapItemPrototypePath))
                {
                    uLogger.Log($"Error! Wrap content {transform.name} does not have children or an item prototype!\nEither add children or set a prototype item!", uLogLevel.Error);
                }

                // Without a running MainApplication, a separate MainResources instance is made and
                // initialized here to load the prototype path.
                var mainApplication = Core.MainApplication.Instance;
                var isNewResourceSystem = mainApplication != null;
                var resources = isNewResourceSystem ? mainApplication.MainResources : new MainResources();
                
                if (!isNewResourceSystem)
                {
                    resources.Init();
                }

                // Creating needed number of items and arrange them
                // Formula: Overall size / item raw size + 2 more for last overlap
                var mySize = mHorizontal ? mPanel.width : mPanel.height;
                // Enough items to cover the panel, plus two for partial slots at the ends.
                // Example: a 600-high panel with slots of 100 gives ceil(6) + 2 = 8 items.
                var itemsCount = Mathf.CeilToInt(mySize * _itemWithPaddingsSizeReverse) + 2;

                for (int i = 0; i < itemsCount; i++)
                {
                    GameObject itemInstance = null;

                    // A prototype path takes priority over the WrapItemPrototype object when both
                    // are set.
                    if (!string.IsNullOrEmpty(WrapItemPrototypePath))
                    {
                        itemInstance = resources.GetAndCreate(WrapItemPrototypePath).Instance;
                        // Here parent GO has to be updated
                        NGUITools.AddInstanceChild(gameObject, itemInstance);
                    }
                    else
                    {
                        itemInstance = Instantiate(WrapItemPrototype);
                        itemInstance.transform.parent = gameObject.transform;
                        itemInstance.transform.localScale = Vector3.one;
                    }

                    var rect = itemInstance.GetComponent<UIRect>();
                    // UIRect = UIWidget + anchors source
                    Transform anchorsSource = Widget.transform;
                    // Items are anchored across the scroll axis to the content widget, so they
                    // span its full height (horizontal list) or width (vertical list) with the
                    // anchor offsets applied. Their position along the scroll axis is left to the
                    // wrapping code.
                    if (mHorizontal)
                    {
                        rect.SetTopAnchor(anchorsSource, 1, AnchorTopOrLeft);
                        rect.SetBottomAnchor(anchorsSource, 0, AnchorBotOrRight);
                    }
                    else
                    {
                        rect.SetLeftAnchor(anchorsSource, 0, AnchorTopOrLeft);
                        rect.SetRightAnchor(anchorsSource, 1, AnchorBotOrRight);
                    }

                    // Anchors are resolved when the item is enabled. UpdateSize also updates them
                    // after resizing the widget.
                    rect.updateAnchors = UIRect.AnchorUpdate.OnEnable;
                }
            }

            // Both lists are rebuilt from the current children in transform order, so items
            // created above are included.
            _items = new List<Transform>();

            _childrenRects = new UIRect[transform.childCount];

            int j = 0;
            foreach (Transform child in transform)
            {
                _childrenRects[j] = child.GetComponent<UIRect>();
                _items.Add(child);
                j++;
            }

            // base.Start runs here rather than from Unity, because Start is overridden to do
            // nothing. mFirstTime makes the next wrap pass refresh every child, including those
            // that don't move.
            mFirstTime = true;
            base.Start();

            // Sized after the children are collected, so UpdateSize also updates their anchors.
            UpdateSize();

            var centerOnChild = GetComponent<UICenterOnChild>();
            if (centerOnChild != null)
            {
                centerOnChild.ForceInitialization();
            }

            //  Refresh scroll view bounds
            var nScrollView = mScroll as NScrollView;
            if (nScrollView != null)
            {
                nScrollView.OnContentRefreshed();
            }

            _isInited = true;
        }

        [ContextMenu("UpdateContent")]
        public void UpdateWrappedContent()
        {
            // Reports every child under its position in mChildren; the real index each one
            // receives is still taken from its position.
            for (int i = 0, imax = mChildren.Count; i < imax; i++)
            {
                Transform child = mChildren[i];
                UpdateItem(child, i);
            }
        }

        /// <summary>
        /// Returns visibility status. 
        /// 0 for Fully visible
        /// -1 for forward visible (jump to the next frame), 
        /// 1 for backward visible (jump to the previous frame), 
        /// </summary>
        public int IsItemVisible(int realIndex, bool isFullyVisible)
        {
            var itemWorldCorners = GetItemWorldCorners(realIndex); // Converted to UI scroll space
            var panelWorldCorners = mPanel.worldCorners;

            // Corner order is bottom-left, top-left, top-right, bottom-right, so [1] gives the
            // left or top edge and [3] the right or bottom edge. Example (horizontal): panel edges
            // at 0 and 500, item edges at 450 and 550. Only the left edge is inside, so the result
            // is 0 when partial visibility is enough; otherwise it is -1, since 550 is past 500.
            if (IsHorizontal)
            {
                var leftsBigger = itemWorldCorners[1].x >= panelWorldCorners[1].x && panelWorldCorners[3].x >= itemWorldCorners[1].x;
                var rightsBigger = itemWorldCorners[3].x >= panelWorldCorners[1].x && panelWorldCorners[3].x >= itemWorldCorners[3].x;

                if (leftsBigger && rightsBigger) return 0;
                if (!isFullyVisible)
                {
                    if (leftsBigger || rightsBigger) return 0;
                }

                if (itemWorldCorners[3].x > panelWorldCorners[3].x) return -1;
                return 1;
            }
            else
            {
                // Vertically the panel bottom is [3].y and its top is [1].y. A result of -1 means
                // the item reaches below the panel.
                var topsBigger = itemWorldCorners[1].y >= panelWorldCorners[3].y && panelWorldCorners[1].y >= itemWorldCorners[1].y;
                var botsBigger = itemWorldCorners[3].y >= panelWorldCorners[3].y && panelWorldCorners[1].y >= itemWorldCorners[3].y;

                if (topsBigger && botsBigger) return 0;
                if (!isFullyVisible)
                {
                    if (topsBigger || botsBigger) return 0;
                }

                if (itemWorldCorners[3].y < panelWorldCorners[3].y) return -1;
                return 1;
            }
        }

        /// <summary>
        /// Returns the corners of the slot, not of any child object, so it works for indexes whose
        /// item is not currently placed. Example (horizontal): with slots of 100 and padding 20,
        /// index 3 gives a slot from 320 to 420 along x from the widget's left edge, spanning the
        /// widget's full height.
        /// </summary>
        public Vector3[] GetItemWorldCorners(int realIndex)
        {
            Vector3[] result = new Vector3[4];
            if (IsHorizontal)
            {
                var self = Widget.localCorners;
                var slotStart = new Vector3(realIndex * ItemWithPaddingsSize + PaddingTopOrLeft, 0);
                var slotSize = new Vector3(ItemWithPaddingsSize, 0);

                result[1] = self[1] + slotStart; // Top left
                result[0] = self[0] + slotStart; // Bot left

                result[2] = result[1] + slotSize; // Top right
                result[3] = result[0] + slotSize; // Bot right
            }
            else
            {
                var self = Widget.localCorners;
                // Vertical slots grow downward from the widget's top edge, hence the negated y.
                var slotStart = new Vector3(0, -(realIndex * ItemWithPaddingsSize + PaddingTopOrLeft));
                var slotSize = new Vector3(0, -(ItemWithPaddingsSize));

                result[1] = self[1] + slotStart; // Top left
                result[2] = self[2] + slotStart; // Top right

                result[0] = result[1] + slotSize; // Bot left
                result[3] = result[2] + slotSize; // Bot right
            }

            // Converting to the world space
            for (int i = 0; i < result.Length; i++)
                result[i] = transform.TransformPoint(result[i]);

            return result;
        }

        /// <summary>
        /// Left empty so that Unity's own Start call does nothing; Init calls base.Start itself
        /// once the children exist.
        /// </summary>
        protected override void Start()
        {
            // Do not call start as it does collect children at runtime that is needed here
        }

        /// <summary>
        /// Resets items size based on item count
        /// </summary>
        public void RefreshSize(int newMaxIndex)
        {
            // Sets the backing field directly, skipping the full Init that the MaxIndex setter
            // runs. It then resizes, refreshes the scroll bounds and lays the children out again
            // from slot 0.
            maxIndex = newMaxIndex;
            UpdateSize();
            var scrollView = mScroll as NScrollView;
            if (scrollView != null)
                scrollView.OnContentRefreshed();
            ResetChildPositions();
            WrapContent();
        }

        /// <summary>
        /// Returns the element's slot and its distance from the panel center along the scroll axis,
        /// shifted by the anchor mode. Inactive elements and objects that aren't direct children
        /// give the default. In a limited list, a slot outside 0..MaxIndex comes back from
        /// GetRealIndex as int.MinValue.
        /// </summary>
        public IndexAndOffset GetIndexAndOffsetForElement(Transform elementTransform)
        {
            if (!elementTransform.gameObject.activeInHierarchy)
            {
                return IndexAndOffset.Default();
            }
            if (elementTransform.parent != transform)
            {
                return IndexAndOffset.Default();
            }
            var index = GetRealIndex(elementTransform);
            var panelCenter = GetPanelCenterInSelfLocalSpace();
            var diff = panelCenter - elementTransform.localPosition;
            // Vertical content runs toward negative y, so the y difference is subtracted instead
            // of added.
            var offset = IsHorizontal ? diff.x + PaddingTopOrLeft : PaddingTopOrLeft - diff.y;
            switch (ContentAnchorPoint)
            {
                case AnchorPoint.TopOrLeft: offset -= (PaddingItemTopOrLeft + itemSize * 0.5f);
                    break;
                case AnchorPoint.Mid:
                    break;
                case AnchorPoint.BotOrRight: offset += (PaddingItemTopOrLeft + itemSize * 0.5f);
                    break;
            }
            var result = new IndexAndOffset(index, offset);
            return result;
        }

        public void SetCenterOffset(float offset)
        {
            _contentAnchorOffset = offset;
        }

        public IndexAndOffset GetIndexAndOffsetOfClosestToCenterElement()
        {
            return GetIndexAndOffsetOfClosestToPositionElement(GetPanelCenterInSelfLocalSpace());
        }

        /// <summary>
        /// Turns a local position into a slot and the remaining distance into that slot. Example
        /// with slots of 100, PaddingTopOrLeft 20 and the Mid anchor: x 350 becomes 370, the slot
        /// is floor(3.7) = 3, and the offset is 70 minus _contentAnchorOffset. With the TopOrLeft
        /// anchor, PaddingItemTopOrLeft 10 and itemSize 80, 50 is taken off first: 320 gives slot
        /// 3, offset 20.
        /// </summary>
        public IndexAndOffset GetIndexAndOffsetOfClosestToPositionElement(Vector3 localPosition)
        {
            if (!gameObject.activeInHierarchy)
            {
                return IndexAndOffset.Default();
            }
            if (mScroll == null || mPanel == null)
            {
                uLogger.Log("Warning! Centering attempt on wrap content has failed!", uLogLevel.Warning);
                return IndexAndOffset.Default();
            }
            var contentBiggerThanPanel = IsHorizontal ? Widget.width > mPanel.width : Widget.height > mPanel.height;
            // When the list is limited and its content fits inside the panel there is nothing to
            // scroll, so the default is returned, matching the early return in CenterOn.
            if (!IsWrapUnlimited && !contentBiggerThanPanel)
            {
                return IndexAndOffset.Default();
            }

            var itemPositionWithOffset = IsHorizontal ? localPosition.x + PaddingTopOrLeft : PaddingTopOrLeft - localPosition.y;

            switch (ContentAnchorPoint)
            {
                case AnchorPoint.TopOrLeft: itemPositionWithOffset -= (PaddingItemTopOrLeft + itemSize * 0.5f);
                    break;
                case AnchorPoint.Mid:
                    break;
                case AnchorPoint.BotOrRight: itemPositionWithOffset += (PaddingItemTopOrLeft + itemSize * 0.5f);
                    break;
            }

            var realIndexFloat = itemPositionWithOffset / ItemWithPaddingsSize;
            // FloorToInt keeps positions before the first slot negative. Example: -30 gives slot
            // -1 with offset 70, not slot 0.
            var realIndex = Mathf.FloorToInt(realIndexFloat);
            var offset = itemPositionWithOffset - realIndex * ItemWithPaddingsSize - _contentAnchorOffset;
            var result = new IndexAndOffset(realIndex, offset);
            return result;
        }

        /// <summary>
        /// Requires the scroll view to be an NScrollView; the cast is not checked.
        /// </summary>
        public void CenterOnLastPosition()
        {
            ((NScrollView) mScroll).ResetToLastPosition();
        }

        [ContextMenu("UpdateSize")]
        private void UpdateSize()
        {
            if (!CacheScrollView()) return;

            // Content length along the scroll axis covers every slot from minIndex to maxIndex
            // plus both outer paddings, but is never less than the clip region. Example: maxIndex
            // 9, minIndex 0, slots of 100 and paddings of 20 and 20 give 1040, which beats a 600
            // clip. With maxIndex 3 the length stays at 600.
            var widgetSizeExtra = PaddingBotOrRight + PaddingTopOrLeft;

            Widget.UpdateAnchors();

            var boundsSizeExtraX = mHorizontal ? widgetSizeExtra : 0;
            var boundsSizeExtraY = mHorizontal ? 0 : widgetSizeExtra;
            var clipRegion = mPanel.baseClipRegion;

            var contentSize = (maxIndex - minIndex + 1) * ItemWithPaddingsSize;

            if (mHorizontal)
            {
                Widget.SetRect(clipRegion.x - clipRegion.z * 0.5f, clipRegion.y - clipRegion.w * 0.5f,
                    contentSize + boundsSizeExtraX > clipRegion.z ? contentSize + boundsSizeExtraX : clipRegion.z,
                    clipRegion.w);
            }
            else
            {
                Widget.SetRect(clipRegion.x - clipRegion.z * 0.5f, clipRegion.y + clipRegion.w * 0.5f, clipRegion.z,
                    contentSize + boundsSizeExtraY > clipRegion.w ? contentSize + boundsSizeExtraY : clipRegion.w);
            }

            // Children follow the resized widget across the scroll axis through their anchors. The
            // array is null until Init has run.
            if (_childrenRects != null)
            {
                foreach (UIRect rect in _childrenRects)
                {
                    rect.UpdateAnchors();
                }
            }
        }

        /// <summary>
        /// Puts child i in slot i, shifted inside the slot by the leading item padding. Example:
        /// slots of 100, item padding 10 and outer padding 20 put child 2 at x 230, or y -230 in a
        /// vertical list. GetRealIndex rounds 2.1 back to 2, which holds as long as
        /// PaddingItemTopOrLeft stays under half a slot.
        /// </summary>
        protected override void ResetChildPositions()
        {
            for (int i = 0, imax = mChildren.Count; i < imax; i++)
            {
                Transform child = mChildren[i];

                if (mHorizontal)
                    child.localPosition = new Vector3(i * ItemWithPaddingsSize + PaddingItemTopOrLeft + PaddingTopOrLeft, AnchorTopOrLeft, 0);
                else
                    child.localPosition = new Vector3(AnchorTopOrLeft, -(i * ItemWithPaddingsSize + PaddingItemTopOrLeft) - PaddingTopOrLeft, 0);

                UpdateItem(child, i);
            }
        }

        /// <summary>
        /// You should have added scroll view component in your ScrollView with NScrollViewRefresher component to register for events. 
        /// </summary>
        [ContextMenu("WrapAfterRepos")]
        public void WrapContentAfterReposition()
        {
            // Cache the scroll view and return if there is nothing to work with
            if (!CacheScrollView()) return;

            // The pool covers this length. A child more than half of it from the panel center is
            // moved by the whole length to the other side. Example: 8 children with slots of 100
            // give 800 and 400.
            var itemOneWithTotalSize = ItemWithPaddingsSize * mChildren.Count;
            var itemTotalSizeHalf = itemOneWithTotalSize * 0.5f;

            var corners = mPanel.worldCorners;

            // With DontWrapOffscreen set, no child is moved or culled while
            // ListHelper.IsContentOffscreen reports true.
            if (DontWrapOffscreen && ListHelper.IsContentOffscreen(this, mScroll.transform, corners))
                return;

            //  Panel extents + 1 item extra extents
            var extents = 0.5f * (IsHorizontal ? mPanel.width : mPanel.height);
            // Culling keeps a child shown only within half the panel plus one slot of the center.
            var dextents = extents + ItemWithPaddingsSize;
            var nextents = -(extents + ItemWithPaddingsSize);

            // Corners are moved into the content widget's local space so they compare directly
            // with the children's local positions.
            for (int i = 0; i < 4; ++i)
            {
                var corner = corners[i];
                corner = MyTransform.InverseTransformPoint(corner);
                corners[i] = corner;
            }

            var center = Vector3.Lerp(corners[0], corners[2], 0.5f);
            var allWithinRange = true;
            var vIndex = IsHorizontal ? 0 : 1;

            //  Check whether children are in or out of extents.
            //  If they are out of range -- arrange them inside or outside extents
            for (int i = 0, imax = mChildren.Count; i < imax; ++i)
            {
                Transform child = mChildren[i];

                if (child == null)
                {
                    Debug.LogWarning($"Null children at index {i}");
                    continue; // MODIFIED: prevents from breaking any further
                }

                // I guess it's the current pos
                float dist = child.localPosition[vIndex] - center[vIndex];

                if (mHorizontal)
                {
                    // Horizontally, a child behind the range is moved toward larger x and larger
                    // slot indexes. Example: with a half length of 400, a child at -450 moves +800
                    // to 350.
                    var isForward = IsOutOfExtentsBehind(dist, itemTotalSizeHalf);

                    if (isForward || IsOutOfExtentsInFront(dist, itemTotalSizeHalf))
                    {
                        //  Calculate an item-from-outside-range position
                        var pos = CalculateItemPosition(isForward, child, vIndex, itemTotalSizeHalf, itemOneWithTotalSize, center, ref dist);
                        // The slot index is read from the candidate position. MoveAndUpdateItem
                        // discards the move when that index falls outside minIndex..maxIndex in a
                        // limited list.
                        var realInd = Mathf.RoundToInt((pos.x - PaddingTopOrLeft) * _itemWithPaddingsSizeReverse);
                        MoveAndUpdateItem(child, pos, realInd, i, ref allWithinRange);
                    }
                    else if (mFirstTime)
                        UpdateItem(child, i);
                }
                else
                {
                    // In a vertical list slot indexes grow toward negative y, so a child moved
                    // toward positive y takes a smaller index.
                    var isForward = IsOutOfExtentsBehind(dist, itemTotalSizeHalf);

                    if (isForward || IsOutOfExtentsInFront(dist, itemTotalSizeHalf))
                    {
                        //  Calculate an item-from-outside-range position
                        var pos = CalculateItemPosition(isForward, child, vIndex, itemTotalSizeHalf, itemOneWithTotalSize, center, ref dist);
                        var realInd = -Mathf.RoundToInt((pos.y + PaddingTopOrLeft) * _itemWithPaddingsSizeReverse);
                        MoveAndUpdateItem(child, pos, realInd, i, ref allWithinRange);
                    }
                    else if (mFirstTime)
                        UpdateItem(child, i);
                }

                // Children that are being pressed keep their current active state.
                if (cullContent && !UICamera.IsPressed(child.gameObject))
                    //  maxIndex implements NCrossScroll-Vertical "max index" JumpTo feature correctly
                {
                    // GetRealIndex gives int.MinValue for slots outside 0..maxIndex, which fails
                    // the range test below.
                    int realInd = GetRealIndex(child, i);
                    var withinMinMax = realInd >= minIndex && realInd <= maxIndex;
                    var withinVisibleBounds = nextents <= dist && dist <= dextents;
                    var shouldShow = IsWrapUnlimited || (withinMinMax && withinVisibleBounds);
                    NGUITools.SetActive(child.gameObject, shouldShow, false);
                }
            }

            // If any child was held back at the list ends, the scroll view is told to restrict its
            // content within the panel.
            mScroll.restrictWithinPanel = !allWithinRange;
        }

        public override void WrapContent()
        {
            WrapContentAfterReposition();
        }

        /// <summary>
        /// Scrolls to the item with the given index and offset
        /// </summary>
        public void CenterOn(IndexAndOffset indexAndOffset, bool immediately = false)
        {
            CenterOn(indexAndOffset.Index, immediately, indexAndOffset.Offset);
        }

        /// <summary>
        /// Scrolls to the item with the given index
        /// </summary>
        public void CenterOn(int realIndex, bool immediately = false, float customOffset = 0f)
        {
            // While inactive, the call is stored, replacing any earlier one, and OnEnable replays
            // it.
            if (!gameObject.activeInHierarchy)
            {
                _cachedCenterCall = new CenterCall(realIndex, immediately, customOffset);
                return;
            }
            // MaxIndex is inclusive: with MaxIndex 9, index 9 is valid and index 10 is rejected.
            bool invalidIndex = !IsWrapUnlimited && (realIndex < 0 || realIndex > MaxIndex);
            if (invalidIndex || mScroll == null || mPanel == null)
            {
                uLogger.Log("Warning! Centering attempt on wrap content has failed!", uLogLevel.Warning);
                return;
            }

            var contentBiggerThanPanel = IsHorizontal ? Widget.width > mPanel.width : Widget.height > mPanel.height;

            if (!IsWrapUnlimited && !contentBiggerThanPanel)
            {
                return;
            }

            // The target is the content position that should end up at the panel center. Example:
            // outer padding 20, slots of 100, item padding 10, itemSize 80 and index 2 give 20 +
            // 200 + 10 + 40 = 270, the item's center, which TopOrLeft keeps. Mid takes off 50 to
            // give 220, the slot start, and BotOrRight takes off a whole slot to give 170.
            var targetPositionTmp = PaddingTopOrLeft + realIndex * ItemWithPaddingsSize + PaddingItemTopOrLeft + itemSize / 2;
            targetPositionTmp += _contentAnchorOffset + customOffset;
            switch (ContentAnchorPoint)
            {
                case AnchorPoint.TopOrLeft: break;
                case AnchorPoint.Mid: targetPositionTmp -= (PaddingItemTopOrLeft + itemSize / 2);
                    break;
                case AnchorPoint.BotOrRight: targetPositionTmp -= ItemWithPaddingsSize;
                    break;
            }

            //  Let target position be in range of half of the local screen and global content bounds
            if (!IsWrapUnlimited)
            {
                // Clamping stops the panel from scrolling past either end. Example: a 600 panel
                // over 2000 of content allows targets from 300 to 1700.
                var localScreenHalf = (IsHorizontal ? mPanel.width : mPanel.height) / 2;
                var globalContentBoundsHalf = (IsHorizontal ? Widget.width : Widget.height) - localScreenHalf;
                targetPositionTmp = Mathf.Clamp(targetPositionTmp, localScreenHalf, globalContentBoundsHalf);
            }

            var localTargetPoint = new Vector3(IsHorizontal ? targetPositionTmp : 0, !IsHorizontal ? -targetPositionTmp : 0);
            var significantTargetPoint = transform.TransformPoint(localTargetPoint);

            Transform panelTransform = mPanel.cachedTransform;
            // The target goes through world space into the panel's own local space, where its
            // local corners are expressed.
            Vector3 dragCenterMod = panelTransform.InverseTransformPoint(significantTargetPoint);

            Vector3[] corners = mPanel.localCorners; //  Hello, corners! Grab far away bounds of the panel
            Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
            // positionMod is how far the target sits from the panel center; only the scroll-axis
            // part is kept.
            Vector3 positionMod = dragCenterMod - panelCenter;

            if (IsHorizontal)
            {
                positionMod.y = 0;
            }
            else
            {
                positionMod.x = 0;
            }

            // No z modifiers allowed. Leave z axis as is
            positionMod.z = 0;

            if (!immediately)
            {
                // SpringPanel animates the panel toward the shifted position using
                // _springStrength.
                _springPanel = SpringPanel.Begin(mPanel.cachedGameObject, panelTransform.localPosition - positionMod, _springStrength);
            }
            else
            {
                if (_springPanel != null)
                    _springPanel.enabled = false; //  Crucial hack! Fully resets spring panel`s state

                // Moving the panel one way and its clip offset the other way by the same amount
                // scrolls the view without moving the clip area on screen. The wrap pass then
                // places the children for the new view.
                panelTransform.localPosition -= positionMod;
                var co = (Vector4) mPanel.clipOffset; //  Store local panel
                co.x += positionMod.x; //  Move panel by x
                co.y += positionMod.y; //  Move panel by y
                mPanel.clipOffset = co;
                WrapContentAfterReposition();
            }
        }

        /// <summary>
        /// Sends the base class's item updates through the real-index lookup below.
        /// </summary>
        protected override void UpdateItem(Transform item, int index)
        {
            UpdateItemAndGetRealIndex(item, index);
        }

        /// <summary>
        /// Получить актуальный и реальный индекс боксички. Актуальный = порядок в списке, формируемом на основе изменения смещения.
        /// Например при смещении вниз его верхние элементы - В КОНЕЦ СПИСКА, Из [A B C D][E F] -> [E F A B C D]
        /// </summary>
        private int UpdateItemAndGetRealIndex(Transform item, int index)
        {
            // Without subscribers the index is not computed at all, and int.MinValue is returned.
            if (!HasOnInitializeItemSubscribers()) return int.MinValue;
            var realIndex = GetRealIndex(item, index);
            // In a limited list an out-of-range slot yields int.MinValue, and the callback is
            // skipped.
            if (IsWrapUnlimited || realIndex != int.MinValue)
            {
                InvokeOnInitializeItem(item.gameObject, index, realIndex);
            }
            return realIndex;
        }

        /// <summary>
        /// Получить актуальный индекс элемента списка. Актуальный индекс это индекс элемента после перестановок(т.е. wrapContent)
        /// </summary>
        private int GetRealIndex(Transform item)
        {
            //  Guessing the index
            int realIndex;
            // Rounds to the nearest slot. Example: with slots of 100 and outer padding 20, x 230
            // gives round(2.1) = 2; vertically, y -230 gives -round(-2.1) = 2.
            if (mHorizontal)
            {
                realIndex = Mathf.RoundToInt((item.localPosition.x - PaddingTopOrLeft) * _itemWithPaddingsSizeReverse);
            }
            else
            {
                realIndex = -Mathf.RoundToInt((item.localPosition.y + PaddingTopOrLeft) * _itemWithPaddingsSizeReverse);
            }

            //  Cut off the out of range indecies (Remember actual index could contains out of range value e.g. -1)
            if (!IsWrapUnlimited)
            {
                if (realIndex < 0 || realIndex > maxIndex)
                {
                    return int.MinValue;
                }
            }

            return realIndex;
        }

        /// <summary>
        /// The child index is ignored; the result depends only on position.
        /// </summary>
        private int GetRealIndex(Transform item, int index)
        {
            return GetRealIndex(item);
        }

        /// <summary>
        /// Midpoint of the panel's diagonal corners, expressed in this object's local space.
        /// </summary>
        private Vector3 GetPanelCenterInSelfLocalSpace()
        {
            Vector3[] corners = mPanel.worldCorners; //  Hello, corners! Grab far away bounds of the panel
            Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
            Vector3 panelCenterLocal = transform.InverseTransformPoint(panelCenter);
            return panelCenterLocal;
        }

        /// <summary>
        /// Overridden empty, so the base validation does not run.
        /// </summary>
        protected override void OnValidate()
        {
        }

        protected override void OnMove(UIPanel panel)
        {
            base.OnMove(panel);
            OnClipMove.Publish();
        }

        /// <summary>
        /// Picks the child whose mChildren position equals the report type's numeric value, or
        /// returns null when there are not that many children.
        /// </summary>
        public GameObject GetReportGroupGo(Report.ReportType reportType)
        {
            return mChildren.Count > (int) reportType ? mChildren.ElementAt((int) reportType).gameObject : null;
        }

        /// <summary>
        /// Shifts the position along the scroll axis by the pool length until it is back within
        /// range, updating distance through ref so the caller's culling test sees the new value.
        /// After 9999 steps it logs a warning and returns the position reached so far.
        /// </summary>
        private Vector3 CalculateItemPosition(bool isForward, Transform t, int vectorIndex, float extents, float ext2,
            Vector3 panelCenter, ref float distance)
        {
            var iteration = 0;
            var pos = t.localPosition;
            var overExtents = isForward ? new Func<float, float, bool>(IsOutOfExtentsBehind) : IsOutOfExtentsInFront;
            //  Do not put item out of expected range
            while (overExtents(distance, extents))
            {
                pos[vectorIndex] += isForward ? ext2 : -ext2; //  Move item relatively to the expected range
                distance = pos[vectorIndex] - panelCenter[vectorIndex]; //  Recalculate distance
                iteration++;
                if (iteration > 9999)
                {
                    uLogger.Log("Warning! Exceeded maximum iteration times!", uLogLevel.Warning);
                    break;
                }
            }
            return pos;
        }

        /// <summary>
        /// A rejected move leaves the child in place without a refresh and sets allWithinRange to
        /// false, which feeds the restrictWithinPanel setting.
        /// </summary>
        private void MoveAndUpdateItem(Transform t, Vector3 pos, int realIndex, int childIndex, ref bool allWithinRange)
        {
            if (IsWrapUnlimited || minIndex <= realIndex && realIndex <= maxIndex)
            {
                t.localPosition = pos;
                UpdateItem(t, childIndex);
            }
            else
            {
                allWithinRange = false;
            }
        }

        private bool IsOutOfExtentsBehind(float distance, float extents)
        {
            return distance < -extents;
        }

        private bool IsOutOfExtentsInFront(float distance, float extents)
        {
            return distance > extents;
        }
    }
}
