// Stand-in for NGUI's layout and scrolling (UIScrollView, UIDragScrollView, UIGrid, UITable, UIWrapContent, UICenterOnChild,
// UICenterOnClick, SpringPanel, SpringPosition): positions children and moves panels with the frames; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public delegate void OnDragNotification();

    public static readonly BetterList<UIScrollView> list = new BetterList<UIScrollView>();
    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true, constrainOnDrag, disableDragIfFits, smoothDragStart = true, iOSDragEmulation = true;
    public float scrollWheelFactor = 0.25f, momentumAmount = 35f, dampenStrength = 9f;
    public UIProgressBar horizontalScrollBar, verticalScrollBar;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragNotification onDragStarted, onDragFinished, onMomentumMove, onStoppedMoving;
    [NonSerialized] public UICenterOnChild centerOnChild;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected Plane mPlane;
    protected Vector3 mLastPos;
    protected bool mPressed;
    protected Vector3 mMomentum = Vector3.zero;
    protected float mScroll;
    protected Bounds mBounds;
    protected bool mCalculatedBounds, mShouldMove, mIgnoreCallbacks, mDragStarted;
    protected int mDragID = -10;
    protected Vector2 mDragStartOffset = Vector2.zero;

    public UIPanel panel => mPanel ? mPanel : (mPanel = GetComponent<UIPanel>());
    public bool isDragging => mPressed && mDragStarted;
    public virtual Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds) { mCalculatedBounds = true; mTrans = transform; mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans); }
            return mBounds;
        }
    }
    public bool canMoveHorizontally => movement == Movement.Horizontal || movement == Movement.Unrestricted || movement == Movement.Custom && customMovement.x != 0f;
    public bool canMoveVertically => movement == Movement.Vertical || movement == Movement.Unrestricted || movement == Movement.Custom && customMovement.y != 0f;
    protected virtual bool shouldMoveHorizontally { get { var size = bounds.size.x; if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.x * 2f; return Mathf.RoundToInt(size - panel.width) > 0; } }
    protected virtual bool shouldMoveVertically { get { var size = bounds.size.y; if (panel.clipping == UIDrawCall.Clipping.SoftClip) size += panel.clipSoftness.y * 2f; return Mathf.RoundToInt(size - panel.height) > 0; } }
    protected virtual bool shouldMove
    {
        get
        {
            if (!disableDragIfFits) return true;
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            var clip = mPanel.finalClipRegion; var b = bounds;
            float hx = clip.z == 0f ? Screen.width : clip.z * 0.5f, hy = clip.w == 0f ? Screen.height : clip.w * 0.5f;
            if (canMoveHorizontally) { if (b.min.x < clip.x - hx || b.max.x > clip.x + hx) return true; }
            if (canMoveVertically) { if (b.min.y < clip.y - hy || b.max.y > clip.y + hy) return true; }
            return false;
        }
    }
    public Vector3 currentMomentum { get => mMomentum; set { mMomentum = value; mShouldMove = true; } }

    protected virtual void Awake() { mTrans = transform; mPanel = GetComponent<UIPanel>(); }
    protected virtual void OnEnable() { list.Add(this); }
    /// <summary>
    /// Start does nothing in this stub. NGUI's UIScrollView.Start hooks the horizontal and vertical
    /// scroll bars' change events to OnScrollBar, so here moving a scroll bar never moves the view.
    /// </summary>
    void Start() { }
    protected virtual void OnDisable() { list.Remove(this); mPressed = false; }

    public bool RestrictWithinBounds(bool instant) => RestrictWithinBounds(instant, true, true);
    public virtual bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        if (mPanel == null) return false;
        var b = bounds;
        var constraint = mPanel.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal) constraint.x = 0f;
        if (!vertical) constraint.y = 0f;
        if (constraint.sqrMagnitude > 0.1f)
        {
            if (!instant && dragEffect == DragEffect.MomentumAndSpring) { var pos = mTrans.localPosition + constraint; pos.x = Mathf.Round(pos.x); pos.y = Mathf.Round(pos.y); SpringPanel.Begin(mPanel.gameObject, pos, 8f); }
            else { MoveRelative(constraint); if (Mathf.Abs(constraint.x) > 0.01f) mMomentum.x = 0; if (Mathf.Abs(constraint.y) > 0.01f) mMomentum.y = 0; mScroll = 0f; }
            return true;
        }
        return false;
    }
    public void DisableSpring() { var sp = GetComponent<SpringPanel>(); if (sp != null) sp.enabled = false; }
    public void UpdateScrollbars() => UpdateScrollbars(true);
    /// <summary>
    /// This only clears the cached bounds. NGUI also writes the scroll bars' values and sizes from
    /// the bounds, so in this stub the bars keep whatever values they were last given.
    /// </summary>
    public virtual void UpdateScrollbars(bool recalculateBounds) { if (recalculateBounds) mCalculatedBounds = false; }
    public void InvalidateBounds() => mCalculatedBounds = false;
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        DisableSpring();
        var b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        var clip = mPanel.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
        if (mPanel.clipping == UIDrawCall.Clipping.SoftClip) { left -= mPanel.clipSoftness.x; right += mPanel.clipSoftness.x; bottom -= mPanel.clipSoftness.y; top += mPanel.clipSoftness.y; }
        float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
        if (!updateScrollbars)
        {
            var pos = mTrans.localPosition;
            if (canMoveHorizontally) pos.x += clip.x - ox;
            if (canMoveVertically) pos.y += clip.y - oy;
            mTrans.localPosition = pos;
        }
        if (canMoveHorizontally) clip.x = ox;
        if (canMoveVertically) clip.y = oy;
        var cr = mPanel.baseClipRegion; mPanel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
        if (updateScrollbars) UpdateScrollbars(mDragID == -10);
    }
    public void InvalidateBoundsAndReset() { mCalculatedBounds = false; ResetPosition(); }
    [ContextMenu("Reset Clipping Position")]
    public virtual void ResetPosition()
    {
        if (!NGUITools.GetActive(this)) return;
        mCalculatedBounds = false;
        var pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, false);
        SetDragAmount(pv.x, 1f - pv.y, true);
    }
    /// <summary>
    /// This is empty in the stub. NGUI reads the scroll bars' values here and sets the drag amount
    /// from them.
    /// </summary>
    public virtual void UpdatePosition() { }
    public virtual void MoveRelative(Vector3 relative)
    {
        mTrans.localPosition += relative;
        var co = mPanel.clipOffset; co.x -= relative.x; co.y -= relative.y; mPanel.clipOffset = co;
        UpdateScrollbars(false);
    }
    public void MoveAbsolute(Vector3 absolute) => MoveRelative(mTrans.InverseTransformPoint(absolute) - mTrans.InverseTransformPoint(Vector3.zero));
    public virtual void Press(bool pressed)
    {
        if (UICamera.currentScheme == UICamera.ControlScheme.Controller) return;
        if (enabled && NGUITools.GetActive(gameObject))
        {
            if (!pressed && mDragID == UICamera.currentTouchID) mDragID = -10;
            mCalculatedBounds = false;
            mShouldMove = shouldMove;
            if (!mShouldMove) return;
            mPressed = pressed;
            if (pressed) { mMomentum = Vector3.zero; mScroll = 0f; DisableSpring(); mLastPos = UICamera.lastWorldPosition; mPlane = new Plane(mTrans.rotation * Vector3.back, mLastPos); }
            else
            {
                if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
                if (mDragStarted) { mDragStarted = false; onDragFinished?.Invoke(); }
            }
        }
    }
    /// <summary>
    /// This moves by the touch's raw screen delta. NGUI instead projects the touch ray onto mPlane
    /// and applies smoothDragStart, iOSDragEmulation and constrainOnDrag, so those three fields
    /// have no effect in this stub.
    /// </summary>
    public virtual void Drag()
    {
        if (!enabled || !NGUITools.GetActive(gameObject) || !mShouldMove || UICamera.currentTouch == null) return;
        if (!mDragStarted) { mDragStarted = true; mDragStartOffset = UICamera.currentTouch.totalDelta; onDragStarted?.Invoke(); }
        var d = UICamera.currentTouch.delta;
        var offset = new Vector3(canMoveHorizontally ? d.x : 0, canMoveVertically ? d.y : 0, 0);
        if (movement == Movement.Custom) { offset.x *= customMovement.x; offset.y *= customMovement.y; }
        mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
        MoveRelative(offset);
    }
    public virtual void Scroll(float delta) { if (enabled && NGUITools.GetActive(gameObject) && scrollWheelFactor != 0f) { DisableSpring(); mShouldMove |= shouldMove; if (Mathf.Sign(mScroll) != Mathf.Sign(delta)) mScroll = 0f; mScroll += delta * scrollWheelFactor; } }
    protected virtual void LateUpdate()
    {
        if (!Application.isPlaying) return;
        float delta = RealTime.deltaTime;
        if (!mShouldMove || mPressed) return;
        mMomentum -= mMomentum.normalized * Math.Min(mMomentum.magnitude, 0);
        if (mMomentum.magnitude > 0.0001f || Mathf.Abs(mScroll) > 0.0001f)
        {
            if (canMoveHorizontally) mMomentum -= mTrans.TransformDirection(new Vector3(mScroll * 0.05f, 0f, 0f));
            else if (canMoveVertically) mMomentum -= mTrans.TransformDirection(new Vector3(0f, mScroll * 0.05f, 0f));
            mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);
            var offset = NGUIMath.SpringDampen(ref mMomentum, dampenStrength, delta);
            MoveAbsolute(offset);
            if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
            onMomentumMove?.Invoke();
            if (mMomentum.magnitude < 0.0001f) { mMomentum = Vector3.zero; mScroll = 0; onStoppedMoving?.Invoke(); }
        }
        else { mScroll = 0f; mMomentum = Vector3.zero; }
    }
    /// <summary>
    /// Both handlers are empty here. In NGUI, OnScrollBar moves the view to the scroll bars' values
    /// and OnPan drags it by controller pan input.
    /// </summary>
    public void OnScrollBar() { }
    public void OnPan(Vector2 delta) { }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
    [NonSerialized] Transform mTrans;
    [NonSerialized] UIScrollView mScroll;
    [NonSerialized] bool mAutoFind, mStarted, mPressed;
    public UIScrollView dragScrollView { get => scrollView; set => scrollView = value; }
    /// <summary>Whether a drag over this object is moving the scroll view.</summary>
    public bool IsDragging { get; protected set; }
    void OnEnable() { mTrans = transform; if (scrollView == null) mAutoFind = true; if (mStarted) FindScrollView(); }
    void Start() { mStarted = true; FindScrollView(); }
    void FindScrollView()
    {
        var sv = NGUITools.FindInParents<UIScrollView>(mTrans);
        if (scrollView == null || mAutoFind && sv != scrollView) { scrollView = sv; mAutoFind = true; }
        mScroll = scrollView;
    }
    void OnDisable() { if (mPressed && mScroll != null) { mScroll.Press(false); mScroll = null; } }
    void OnPress(bool pressed)
    {
        mPressed = pressed;
        if (!pressed) IsDragging = false;
        if (mAutoFind && mScroll != scrollView) { mScroll = scrollView; mAutoFind = false; }
        if (scrollView && enabled && NGUITools.GetActive(gameObject)) { scrollView.Press(pressed); if (!pressed && mAutoFind) { scrollView = NGUITools.FindInParents<UIScrollView>(mTrans); mScroll = scrollView; } }
    }
    void OnDrag(Vector2 delta) { if (scrollView && NGUITools.GetActive(this)) { scrollView.Drag(); IsDragging = true; } }
    void OnScroll(float delta) { if (scrollView && NGUITools.GetActive(this)) scrollView.Scroll(delta); }
}

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public delegate void OnReposition();
    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;
    public bool animateSmoothly, hideInactive, keepWithinPanel;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    [NonSerialized] protected bool mReposition, mInitDone;
    [NonSerialized] protected UIPanel mPanel;
    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    public List<Transform> GetChildList()
    {
        var l = new List<Transform>();
        foreach (Transform t in transform) if (!hideInactive || t && t.gameObject.activeSelf) l.Add(t);
        if (sorting == Sorting.Alphabetic) l.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) l.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) l.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == Sorting.Custom && onCustomSort != null) l.Sort(onCustomSort);
        return l;
    }
    public Transform GetChild(int index) { var l = GetChildList(); return index < l.Count ? l[index] : null; }
    public int GetIndex(Transform trans) => GetChildList().IndexOf(trans);
    public void AddChild(Transform trans) => AddChild(trans, true);
    public void AddChild(Transform trans, bool sort) { if (trans != null) { trans.parent = transform; ResetPosition(GetChildList()); } }
    public bool RemoveChild(Transform t) { var l = GetChildList(); if (l.Remove(t)) { ResetPosition(l); return true; } return false; }
    protected virtual void Init() { mInitDone = true; mPanel = NGUITools.FindInParents<UIPanel>(gameObject); }
    protected virtual void Start() { if (!mInitDone) Init(); Reposition(); enabled = false; }
    protected virtual void Update() { Reposition(); enabled = false; }
    /// <summary>
    /// This is empty in the stub. NGUI's UIGrid repositions its children when a field is changed in
    /// the editor outside play mode.
    /// </summary>
    protected virtual void OnValidate() { }
    [ContextMenu("Execute")]
    public virtual void Reposition()
    {
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(gameObject)) Init();
        mReposition = false;
        ResetPosition(GetChildList());
        if (keepWithinPanel) ConstrainWithinPanel();
        onReposition?.Invoke();
    }
    public void ConstrainWithinPanel() { if (mPanel != null) mPanel.ConstrainTargetToBounds(transform, true); }
    protected virtual void ResetPosition(List<Transform> list)
    {
        mReposition = false;
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (var t in list)
        {
            var pos = t.localPosition; var depth = pos.z;
            if (arrangement == Arrangement.CellSnap) { if (cellWidth > 0) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth; if (cellHeight > 0) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight; }
            else pos = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, depth) : new Vector3(cellWidth * y, -cellHeight * x, depth);
            // Positions are always set at once here because animateSmoothly is ignored. NGUI
            // springs each child to its cell with SpringPosition when that flag is set during
            // play.
            t.localPosition = pos;
            maxX = Math.Max(maxX, x); maxY = Math.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        if (pivot != UIWidget.Pivot.TopLeft)
        {
            var po = NGUIMath.GetPivotOffset(pivot);
            float fx, fy;
            if (arrangement == Arrangement.Horizontal) { fx = Mathf.Lerp(0f, maxX * cellWidth, po.x); fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y); }
            else { fx = Mathf.Lerp(0f, maxY * cellWidth, po.x); fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y); }
            foreach (var t in list) { var p = t.localPosition; p.x -= fx; p.y -= fy; t.localPosition = p; }
        }
    }
}

public class UITable : UIWidgetContainer
{
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public delegate void OnReposition();
    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft, cellAlignment = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true, keepWithinPanel;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;
    [NonSerialized] protected UIPanel mPanel;
    [NonSerialized] protected bool mInitDone, mReposition;
    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    public List<Transform> GetChildList()
    {
        var l = new List<Transform>();
        foreach (Transform t in transform) if (!hideInactive || t && t.gameObject.activeSelf) l.Add(t);
        if (sorting == Sorting.Alphabetic) l.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) l.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) l.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == Sorting.Custom && onCustomSort != null) l.Sort(onCustomSort);
        return l;
    }
    protected virtual void Sort(List<Transform> list) => list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
    protected virtual void Start() { Init(); Reposition(); enabled = false; }
    protected virtual void Init() { mInitDone = true; mPanel = NGUITools.FindInParents<UIPanel>(gameObject); }
    protected virtual void LateUpdate() { if (mReposition) Reposition(); enabled = false; }
    /// <summary>
    /// This is empty in the stub. NGUI's UITable repositions when a field is changed in the editor
    /// outside play mode.
    /// </summary>
    protected virtual void OnValidate() { }
    protected void RepositionVariableSize(List<Transform> children)
    {
        float xOffset = 0, yOffset = 0; int cols = columns > 0 ? children.Count / columns + 1 : 1, rows = columns > 0 ? columns : children.Count;
        var bounds = new Bounds[cols, rows]; var boundsRows = new Bounds[rows]; var boundsCols = new Bounds[cols];
        int x = 0, y = 0;
        foreach (var t in children)
        {
            var b = NGUIMath.CalculateRelativeWidgetBounds(t, !hideInactive);
            var scale = t.localScale; b.min = Vector3.Scale(b.min, scale); b.max = Vector3.Scale(b.max, scale);
            bounds[y, x] = b; boundsRows[x].Encapsulate(b); boundsCols[y].Encapsulate(b);
            if (++x >= columns && columns > 0) { x = 0; ++y; }
        }
        x = 0; y = 0;
        var po = NGUIMath.GetPivotOffset(cellAlignment);
        foreach (var t in children)
        {
            Bounds b = bounds[y, x], br = boundsRows[x], bc = boundsCols[y];
            var pos = t.localPosition;
            pos.x = xOffset + b.extents.x - b.center.x; pos.x -= Mathf.Lerp(0f, b.max.x - b.min.x - br.max.x + br.min.x, po.x) - padding.x;
            if (direction == Direction.Down) { pos.y = -yOffset - b.extents.y - b.center.y; pos.y += Mathf.Lerp(b.max.y - b.min.y - bc.max.y + bc.min.y, 0f, po.y) - padding.y; }
            else { pos.y = yOffset + b.extents.y - b.center.y; pos.y -= Mathf.Lerp(0f, b.max.y - b.min.y - bc.max.y + bc.min.y, po.y) - padding.y; }
            xOffset += br.size.x + padding.x * 2f;
            t.localPosition = pos;
            if (++x >= columns && columns > 0) { x = 0; ++y; xOffset = 0f; yOffset += bc.size.y + padding.y * 2f; }
        }
    }
    [ContextMenu("Execute")]
    public virtual void Reposition()
    {
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this)) Init();
        mReposition = false;
        var myTrans = transform;
        RepositionVariableSize(GetChildList());
        if (keepWithinPanel && mPanel != null) { mPanel.ConstrainTargetToBounds(myTrans, true); var sv = mPanel.GetComponent<UIScrollView>(); if (sv != null) sv.UpdateScrollbars(true); }
        onReposition?.Invoke();
    }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
    public int itemSize = 100;
    public bool cullContent = true;
    public int minIndex, maxIndex;
    public bool hideInactive;
    public OnInitializeItem onInitializeItem;
    protected Transform mTrans;
    protected UIPanel mPanel;
    protected UIScrollView mScroll;
    protected bool mHorizontal, mFirstTime = true;
    protected List<Transform> mChildren = new List<Transform>();

    protected virtual void Start() { SortBasedOnScrollMovement(); WrapContent(); if (mScroll != null) mScroll.GetComponent<UIPanel>().onClipMove = OnMove; mFirstTime = false; }
    protected virtual void OnMove(UIPanel panel) { WrapContent(); }
    [ContextMenu("Sort Based on Scroll Movement")]
    public virtual void SortBasedOnScrollMovement()
    {
        if (!CacheScrollView()) return;
        mChildren.Clear();
        foreach (Transform t in mTrans) if (!hideInactive || t.gameObject.activeInHierarchy) mChildren.Add(t);
        // a stable sort: children that stand at one place keep their order (the scene's rows before the list's own objects)
        var sorted = mHorizontal ? mChildren.OrderBy(t => t.localPosition.x).ToList() : mChildren.OrderBy(t => -t.localPosition.y).ToList();
        mChildren.Clear(); mChildren.AddRange(sorted);
        ResetChildPositions();
    }
    [ContextMenu("Sort Alphabetically")]
    public virtual void SortAlphabetically()
    {
        if (!CacheScrollView()) return;
        mChildren.Clear();
        foreach (Transform t in mTrans) if (!hideInactive || t.gameObject.activeInHierarchy) mChildren.Add(t);
        mChildren.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        ResetChildPositions();
    }
    protected bool CacheScrollView()
    {
        mTrans = transform;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
        if (mScroll == null) return false;
        mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
        return true;
    }
    protected virtual void ResetChildPositions()
    {
        for (int i = 0; i < mChildren.Count; ++i) { var t = mChildren[i]; t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f); UpdateItem(t, i); }
    }
    /// <summary>
    /// cullContent is never read in this stub. When it is set, NGUI's WrapContent also activates or
    /// deactivates children depending on whether they lie inside the panel.
    /// </summary>
    public virtual void WrapContent()
    {
        if (mPanel == null || mChildren.Count == 0) return;
        float extents = itemSize * mChildren.Count * 0.5f;
        var corners = mPanel.worldCorners;
        for (int i = 0; i < 4; ++i) corners[i] = mTrans.InverseTransformPoint(corners[i]);
        var center = Vector3.Lerp(corners[0], corners[2], 0.5f);
        float ext2 = extents * 2f;
        for (int i = 0; i < mChildren.Count; ++i)
        {
            var t = mChildren[i];
            float distance = mHorizontal ? t.localPosition.x - center.x : t.localPosition.y - center.y;
            if (distance < -extents) { var pos = t.localPosition; if (mHorizontal) pos.x += ext2; else pos.y += ext2; var real = mHorizontal ? Mathf.RoundToInt(pos.x / itemSize) : Mathf.RoundToInt(-pos.y / itemSize); if (minIndex == maxIndex || minIndex <= real && real <= maxIndex) { t.localPosition = pos; UpdateItem(t, i); } }
            else if (distance > extents) { var pos = t.localPosition; if (mHorizontal) pos.x -= ext2; else pos.y -= ext2; var real = mHorizontal ? Mathf.RoundToInt(pos.x / itemSize) : Mathf.RoundToInt(-pos.y / itemSize); if (minIndex == maxIndex || minIndex <= real && real <= maxIndex) { t.localPosition = pos; UpdateItem(t, i); } }
            else if (mFirstTime) UpdateItem(t, i);
        }
    }
    protected virtual void OnValidate() { if (maxIndex < minIndex) maxIndex = minIndex; if (minIndex > maxIndex) maxIndex = minIndex; }
    protected virtual void UpdateItem(Transform item, int index)
    {
        if (!HasOnInitializeItemSubscribers()) return;
        int realIndex = mHorizontal ? Mathf.RoundToInt(item.localPosition.x / itemSize) : Mathf.RoundToInt(-item.localPosition.y / itemSize);
        InvokeOnInitializeItem(item.gameObject, index, realIndex);
    }
    protected bool HasOnInitializeItemSubscribers() => onInitializeItem != null;
    protected void InvokeOnInitializeItem(GameObject go, int wrapIndex, int realIndex) => onInitializeItem?.Invoke(go, wrapIndex, realIndex);
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public float springStrength = 8f, nextPageThreshold;
    public SpringPanel.OnFinished onFinished;
    public OnCenterCallback onCenter;
    protected UIScrollView mScrollView;
    protected GameObject mCenteredObject;
    public GameObject centeredObject => mCenteredObject;
    protected virtual void Start() => Recenter();
    protected virtual void OnEnable() { if (mScrollView) { mScrollView.centerOnChild = this; Recenter(); } }
    protected virtual void OnDisable() { if (mScrollView) mScrollView.centerOnChild = null; }
    protected virtual void OnDragFinished() { if (enabled) Recenter(); }
    protected virtual void OnValidate() { }
    /// <summary>
    /// This only finds the scroll view. Unlike NGUI, it neither sets the scroll view's
    /// centerOnChild nor adds OnDragFinished to its onDragFinished, so in this stub a finished drag
    /// does not recenter unless a caller wires that up.
    /// </summary>
    public void ForceInitialization() { if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }
    [ContextMenu("Center on child")]
    public void Recenter() => Recenter(false);
    /// <summary>
    /// nextPageThreshold is never read here. NGUI uses it to move to the next or previous child
    /// after a drag longer than the threshold, instead of always picking the child nearest the
    /// panel center.
    /// </summary>
    public virtual void Recenter(bool immediate)
    {
        ForceInitialization();
        if (mScrollView == null || transform.childCount == 0) return;
        var panel = mScrollView.panel;
        var corners = panel.worldCorners;
        var panelCenter = (corners[2] + corners[0]) * 0.5f;
        float min = float.MaxValue; Transform closest = null;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeInHierarchy) continue;
            var sqr = Vector3.SqrMagnitude(t.position - panelCenter);
            if (sqr < min) { min = sqr; closest = t; }
        }
        CenterOn(closest, panelCenter, immediate);
    }
    protected void CenterOn(Transform target, Vector3 panelCenter, bool immediate = false)
    {
        if (target != null && mScrollView != null && mScrollView.panel != null)
        {
            var panelTrans = mScrollView.panel.cachedTransform;
            mCenteredObject = target.gameObject;
            var localOffset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(panelCenter);
            if (!mScrollView.canMoveHorizontally) localOffset.x = 0f;
            if (!mScrollView.canMoveVertically) localOffset.y = 0f;
            localOffset.z = 0f;
            if (immediate) { panelTrans.localPosition -= localOffset; var co = mScrollView.panel.clipOffset; co.x += localOffset.x; co.y += localOffset.y; mScrollView.panel.clipOffset = co; onFinished?.Invoke(); }
            else SpringPanel.Begin(mScrollView.panel.cachedGameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
        }
        else mCenteredObject = null;
        onCenter?.Invoke(mCenteredObject);
    }
    public void CenterOn(Transform target) => CenterOn(target, false);
    public void CenterOn(Transform target, bool immediate)
    {
        ForceInitialization();
        if (mScrollView != null && mScrollView.panel != null) { var c = mScrollView.panel.worldCorners; CenterOn(target, (c[2] + c[0]) * 0.5f, immediate); }
    }
}

public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        var center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        // When no UICenterOnChild sits above, nothing happens in this stub. NGUI instead springs a
        // clipped parent panel so the clicked object lands in its center.
        if (center != null && center.enabled) center.CenterOn(transform);
    }
}

/// <summary>Springs a panel (and its clip offset) towards a target position with the frames.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
    public static SpringPanel current;
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;
    public OnFinished OnClosingIn;
    [NonSerialized] UIPanel mPanel; [NonSerialized] Transform mTrans; [NonSerialized] UIScrollView mDrag;
    bool mClosingIn;
    protected virtual void Start() { mPanel = GetComponent<UIPanel>(); mDrag = GetComponent<UIScrollView>(); mTrans = transform; }
    protected virtual void Update() => AdvanceTowardsPosition();
    protected virtual void AdvanceTowardsPosition()
    {
        if (mTrans == null) Start();
        float delta = RealTime.deltaTime;
        bool trigger = false;
        var before = mTrans.localPosition;
        var after = NGUIMath.SpringLerp(before, target, strength, delta);
        if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; trigger = true; }
        else if (!mClosingIn && (after - target).sqrMagnitude < 1f) { mClosingIn = true; OnClosingIn?.Invoke(); }
        mTrans.localPosition = after;
        var offset = after - before;
        if (mPanel != null) { var cr = mPanel.clipOffset; cr.x -= offset.x; cr.y -= offset.y; mPanel.clipOffset = cr; }
        if (mDrag != null) mDrag.UpdateScrollbars(false);
        if (trigger && onFinished != null) { current = this; onFinished(); current = null; }
    }
    /// <summary>Jumps to the target at once and reports the spring finished.</summary>
    public void Finish()
    {
        if (!enabled) return;
        if (mTrans == null) Start();
        var offset = target - mTrans.localPosition;
        mTrans.localPosition = target;
        if (mPanel != null) { var cr = mPanel.clipOffset; cr.x -= offset.x; cr.y -= offset.y; mPanel.clipOffset = cr; }
        enabled = false;
        if (onFinished != null) { current = this; onFinished(); current = null; }
    }
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos; sp.strength = strength; sp.onFinished = null; sp.OnClosingIn = null; sp.mClosingIn = false; sp.enabled = true;
        return sp;
    }
    public static SpringPanel Stop(GameObject go) { var sp = go.GetComponent<SpringPanel>(); if (sp != null && sp.enabled) { sp.onFinished = null; sp.enabled = false; } return sp; }
}

public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();
    public static SpringPosition current;
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace, ignoreTimeScale, updateScrollView;
    public OnFinished onFinished;
    /// <summary>
    /// updateScrollView is ignored in this stub. NGUI's SpringPosition refreshes the enclosing
    /// scroll view's scroll bars on each step when it is set.
    /// </summary>
    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        var t = transform;
        var cur = worldSpace ? t.position : t.localPosition;
        var next = NGUIMath.SpringLerp(cur, target, strength, delta);
        if ((next - target).sqrMagnitude < 0.01f) { next = target; enabled = false; }
        if (worldSpace) t.position = next; else t.localPosition = next;
        if (!enabled && onFinished != null) { current = this; onFinished(); current = null; }
    }
    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        var sp = go.GetComponent<SpringPosition>() ?? go.AddComponent<SpringPosition>();
        sp.target = pos; sp.strength = strength; sp.onFinished = null; sp.enabled = true;
        return sp;
    }
}
