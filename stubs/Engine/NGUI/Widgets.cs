// Stand-in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel, UIPanel, UIDrawCall, UIAtlas, UIFont,
// UISpriteData, UIRoot): they keep plain state (text, colour, alpha, size, anchors) and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart, OnDemand }

    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
        [NonSerialized] public UIRect rect;
        [NonSerialized] public Camera targetCam;
        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
        public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
        public void Set(Transform target, float relative, float absolute) { this.target = target; Set(relative, absolute); }
        /// <summary>
        /// Always sets relative to 0 and absolute to the truncated first argument, ignoring the
        /// other two; NGUI instead snaps relative to the nearest of 0, 0.5 or 1 and works out the
        /// matching offset.
        /// </summary>
        public void SetToNearest(float abs0, float abs1, float abs2) { relative = 0; absolute = (int)abs0; }
        /// <summary>
        /// Empty in this stub, so neither this nor SetVertical changes the anchor; in NGUI both
        /// work out relative and absolute from the local position against the target.
        /// </summary>
        public void SetHorizontal(Transform parent, float localPos) { }
        public void SetVertical(Transform parent, float localPos) { }
        public Vector3[] GetSides(Transform relativeTo) => target != null ? (rect != null ? rect.GetSides(relativeTo) : null) : null;
    }

    public AnchorPoint leftAnchor = new AnchorPoint(), rightAnchor = new AnchorPoint(1), bottomAnchor = new AnchorPoint(), topAnchor = new AnchorPoint(1);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    protected GameObject mGo;
    protected Transform mTrans;
    protected UIRect mParent;
    protected bool mStarted;
    [NonSerialized] public float finalAlpha = 1f;

    public GameObject cachedGameObject => mGo ? mGo : (mGo = gameObject);
    public Transform cachedTransform => mTrans ? mTrans : (mTrans = transform);
    public Camera anchorCamera => UICamera.mainCamera;
    public bool isFullyAnchored => leftAnchor.target && rightAnchor.target && topAnchor.target && bottomAnchor.target;
    public virtual bool isAnchoredHorizontally => leftAnchor.target || rightAnchor.target;
    public virtual bool isAnchoredVertically => bottomAnchor.target || topAnchor.target;
    public bool isAnchored => isAnchoredHorizontally || isAnchoredVertically;
    public virtual bool canBeAnchored => true;
    public UIRect parent { get { if (!mParent && transform.parent) mParent = transform.parent.GetComponentInParent<UIRect>(); return mParent; } }
    public UIRoot root => GetComponentInParent<UIRoot>();

    public abstract float alpha { get; set; }
    public abstract float CalculateFinalAlpha(int frameID);
    public abstract Vector3[] localCorners { get; }
    public abstract Vector3[] worldCorners { get; }

    public virtual void Invalidate(bool includeChildren) { }
    public virtual Vector3[] GetSides(Transform relativeTo)
    {
        var c = worldCorners;
        var s = new[] { Vector3.Lerp(c[0], c[1], 0.5f), Vector3.Lerp(c[1], c[2], 0.5f), Vector3.Lerp(c[2], c[3], 0.5f), Vector3.Lerp(c[3], c[0], 0.5f) };
        if (relativeTo != null) for (int i = 0; i < 4; i++) s[i] = relativeTo.InverseTransformPoint(s[i]);
        return s;
    }
    public void UpdateAnchors() { if (isAnchored) OnAnchor(); }
    /// <summary>
    /// Empty here, so UpdateAnchors and every anchor-update mode never move or resize anything;
    /// NGUI's widgets and panels position their edges from the four anchors at this point.
    /// </summary>
    protected virtual void OnAnchor() { }
    public void SetAnchor(Transform t)
    {
        leftAnchor.target = rightAnchor.target = topAnchor.target = bottomAnchor.target = t;
        leftAnchor.relative = bottomAnchor.relative = 0; rightAnchor.relative = topAnchor.relative = 1;
        ResetAnchors();
    }
    public void SetAnchor(GameObject go) => SetAnchor(go ? go.transform : null);
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        SetAnchor(go);
        leftAnchor.absolute = left; bottomAnchor.absolute = bottom; rightAnchor.absolute = right; topAnchor.absolute = top;
    }
    public void SetAnchor(GameObject go, float left, float bottom, float right, float top) => SetAnchor(go, (int)left, (int)bottom, (int)right, (int)top);
    public void SetAnchor(GameObject go, float left, int leftOffset, float bottom, int bottomOffset, float right, int rightOffset, float top, int topOffset)
    {
        var t = go != null ? go.transform : null;
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        leftAnchor.relative = left; leftAnchor.absolute = leftOffset;
        bottomAnchor.relative = bottom; bottomAnchor.absolute = bottomOffset;
        rightAnchor.relative = right; rightAnchor.absolute = rightOffset;
        topAnchor.relative = top; topAnchor.absolute = topOffset;
        ResetAnchors();
    }
    public void SetLeftAnchor(Transform t, float relative, float absolute) => leftAnchor.Set(t, relative, absolute);
    public void SetRightAnchor(Transform t, float relative, float absolute) => rightAnchor.Set(t, relative, absolute);
    public void SetBottomAnchor(Transform t, float relative, float absolute) => bottomAnchor.Set(t, relative, absolute);
    public void SetTopAnchor(Transform t, float relative, float absolute) => topAnchor.Set(t, relative, absolute);
    public void SetLeftAnchor(GameObject go, float relative, float absolute) => leftAnchor.Set(go ? go.transform : null, relative, absolute);
    public void SetRightAnchor(GameObject go, float relative, float absolute) => rightAnchor.Set(go ? go.transform : null, relative, absolute);
    public void SetBottomAnchor(GameObject go, float relative, float absolute) => bottomAnchor.Set(go ? go.transform : null, relative, absolute);
    public void SetTopAnchor(GameObject go, float relative, float absolute) => topAnchor.Set(go ? go.transform : null, relative, absolute);
    public void ResetAnchors()
    {
        foreach (var a in new[] { leftAnchor, rightAnchor, bottomAnchor, topAnchor }) a.rect = a.target ? a.target.GetComponent<UIRect>() : null;
    }
    public void ResetAndUpdateAnchors() { ResetAnchors(); UpdateAnchors(); }
    public virtual void ParentHasChanged() { mParent = null; }

    protected virtual void Awake() { mGo = gameObject; mTrans = transform; }
    protected virtual void OnEnable() { if (updateAnchors == AnchorUpdate.OnEnable) UpdateAnchors(); if (mStarted) OnInit(); }
    protected virtual void OnInit() { ResetAnchors(); }
    protected virtual void OnDisable() { }
    protected void Start() { mStarted = true; OnInit(); OnStart(); if (updateAnchors == AnchorUpdate.OnStart) UpdateAnchors(); }
    protected virtual void OnStart() { }
    public virtual void Update() { if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors(); OnUpdate(); }
    protected virtual void OnUpdate() { }
    protected virtual void OnValidate() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }
    public delegate void OnDimensionsChanged();
    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, List<Vector3> verts, List<Vector2> uvs, List<Color> cols);
    public delegate bool HitCheck(Vector3 worldPos);
    public delegate void OnRenderCallback(Material mat);

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Material mMat;
    public OnDimensionsChanged onChange;
    public OnPostFillCallback onPostFill;
    public HitCheck hitCheck;
    public OnRenderCallback mOnRender;
    public bool autoResizeBoxCollider;
    public bool hideIfOffScreen;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;
    [NonSerialized] public UIPanel panel;
    [NonSerialized] public UIDrawCall drawCall;
    [NonSerialized] public bool mChanged = true;
    [NonSerialized] public Vector4 border;
    protected Vector3[] mCorners = new Vector3[4];

    public OnRenderCallback onRender { get => mOnRender; set => mOnRender = value; }
    public Color color { get => mColor; set { if (mColor != value) { mColor = value; Invalidate(true); } } }
    public override float alpha { get => mColor.a; set { if (mColor.a != value) { mColor.a = value; Invalidate(true); } } }
    public Color drawingColor => new Color(mColor.r, mColor.g, mColor.b, finalAlpha);
    public Pivot pivot { get => mPivot; set { if (mPivot != value) { var before = worldCorners[0]; mPivot = value; var after = worldCorners[0]; cachedTransform.position += before - after; } } }
    public Pivot rawPivot { get => mPivot; set => mPivot = value; }
    public Vector2 pivotOffset => NGUIMath.GetPivotOffset(mPivot);
    public int depth { get => mDepth; set => mDepth = value; }
    public int raycastDepth => mDepth;
    public int width
    {
        get => mWidth;
        set { value = Math.Max(value, minWidth); if (mWidth == value) return; mWidth = value; if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio); OnDimensions(); }
    }
    public int height
    {
        get => mHeight;
        set { value = Math.Max(value, minHeight); if (mHeight == value) return; mHeight = value; if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio); OnDimensions(); }
    }
    void OnDimensions() { Invalidate(false); MarkAsChanged(); onChange?.Invoke(); if (autoResizeBoxCollider) ResizeCollider(); }
    public virtual int minWidth => 2;
    public virtual int minHeight => 2;
    public Vector2 localSize => new Vector2(mWidth, mHeight);
    public virtual Vector4 drawingDimensions
    {
        get { var p = pivotOffset; float x0 = -p.x * mWidth, y0 = -p.y * mHeight; return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight); }
    }
    public virtual Vector4 border2 => border;
    public virtual Material material { get => mMat; set { mMat = value; MarkAsChanged(); } }
    public virtual Texture mainTexture { get => mMat != null ? mMat.mainTexture : null; set => throw new NotImplementedException(GetType() + " has no mainTexture setter"); }
    public virtual Shader shader { get => mMat != null ? mMat.shader : null; set => throw new NotImplementedException(GetType() + " has no shader setter"); }
    public bool isVisible => enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f;
    public bool hasVertices => isVisible;
    public virtual bool hasBoxCollider => GetComponent<BoxCollider>() != null;
    public override Vector3[] localCorners
    {
        get { var d = drawingDimensions; return new[] { new Vector3(d.x, d.y), new Vector3(d.x, d.w), new Vector3(d.z, d.w), new Vector3(d.z, d.y) }; }
    }
    public override Vector3[] worldCorners
    {
        get { var l = localCorners; var t = cachedTransform; for (int i = 0; i < 4; i++) mCorners[i] = t.TransformPoint(l[i]); return (Vector3[])mCorners.Clone(); }
    }
    public Vector3 localCenter { get { var d = drawingDimensions; return new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f); } }
    public Vector3 worldCenter => cachedTransform.TransformPoint(localCenter);

    public override float CalculateFinalAlpha(int frameID)
    {
        float a = mColor.a;
        var p = parent;
        if (p != null) a *= p.CalculateFinalAlpha(frameID);
        else { var pn = GetComponentInParent<UIPanel>(); if (pn != null) a *= pn.CalculateFinalAlpha(frameID); }
        return finalAlpha = a;
    }
    public float CalculateCumulativeAlpha(int frameID) => CalculateFinalAlpha(frameID);
    public override void Invalidate(bool includeChildren) { mChanged = true; CalculateFinalAlpha(Time.frameCount); }
    public void SetDirty() { mChanged = true; }
    /// <summary>Leaves the panel that draws this widget (it is found again when the widget next changes).</summary>
    public void RemoveFromPanel() { if (panel != null) { panel.RemoveWidget(this); panel = null; } drawCall = null; }
    public virtual void MarkAsChanged() { mChanged = true; }
    public virtual void MakePixelPerfect() { var p = cachedTransform.localPosition; cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)); }
    public void SetDimensions(int w, int h) { mWidth = Math.Max(w, minWidth); mHeight = Math.Max(h, minHeight); OnDimensions(); }
    public virtual void SetRect(float x, float y, float width, float height)
    {
        var po = pivotOffset;
        float fx = Mathf.Lerp(x, x + width, po.x), fy = Mathf.Lerp(y, y + height, po.y);
        int finalWidth = Mathf.FloorToInt(width + 0.5f), finalHeight = Mathf.FloorToInt(height + 0.5f);
        if (po.x == 0.5f) finalWidth = finalWidth >> 1 << 1;
        if (po.y == 0.5f) finalHeight = finalHeight >> 1 << 1;
        var t = cachedTransform; var pos = t.localPosition; pos.x = Mathf.Floor(fx + 0.5f); pos.y = Mathf.Floor(fy + 0.5f);
        if (finalWidth < minWidth) finalWidth = minWidth;
        if (finalHeight < minHeight) finalHeight = minHeight;
        t.localPosition = pos;
        width = finalWidth; height = finalHeight;
    }
    public void ResizeCollider() { var b = GetComponent<BoxCollider>(); if (b != null) { var d = drawingDimensions; b.center = new Vector3((d.x + d.z) * 0.5f, (d.y + d.w) * 0.5f); b.size = new Vector3(d.z - d.x, d.w - d.y); } }
    public Bounds CalculateBounds() => CalculateBounds(null);
    public Bounds CalculateBounds(Transform relativeParent)
    {
        var c = relativeParent == null ? localCorners : worldCorners.Select(relativeParent.InverseTransformPoint).ToArray();
        var b = new Bounds(c[0], Vector3.zero);
        for (int i = 1; i < 4; i++) b.Encapsulate(c[i]);
        return b;
    }
    /// <summary>
    /// Only clears mChanged and reports success, and OnFill and WriteToBuffers below add nothing,
    /// so no vertices are ever built; in NGUI these fill the geometry buffers that the panel's draw
    /// calls render.
    /// </summary>
    public virtual bool UpdateGeometry(int frame) { mChanged = false; return true; }
    public virtual void OnFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols) { }
    public void WriteToBuffers(List<Vector3> v, List<Vector2> u, List<Color> c, List<Vector3> n, List<Vector4> t, List<Vector4> u2) { }
    public bool UpdateTransform(int frame) => true;
    protected override void OnStart() { CalculateFinalAlpha(Time.frameCount); }
    protected override void OnEnable()
    {
        base.OnEnable();
        if (panel == null) { var p = GetComponentInParent<UIPanel>(); if (p != null) p.AddWidget(this); }
    }
    protected override void OnDisable() { RemoveFromPanel(); base.OnDisable(); }
    public override void ParentHasChanged() { base.ParentHasChanged(); var p = GetComponentInParent<UIPanel>(); if (p != panel) { RemoveFromPanel(); if (p != null && isActiveAndEnabled) p.AddWidget(this); } }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum AdvancedType { Invisible, Sliced, Tiled }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField, Range(0, 1)] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert;
    [SerializeField] protected Flip mFlip = Flip.Nothing;
    [NonSerialized] protected Rect mInnerUV, mOuterUV;
    [SerializeField, Range(0, 1)] protected float mFillStart;
    public bool applyGradient;
    public Color gradientTop = Color.white, gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    /// <summary>Where a radial/linear fill starts (0..1).</summary>
    public float fillStart { get => mFillStart; set { var v = Mathf.Clamp01(value); if (mFillStart != v) { mFillStart = v; mChanged = true; } } }
    public AdvancedType centerType = AdvancedType.Sliced, leftType = AdvancedType.Sliced, rightType = AdvancedType.Sliced, bottomType = AdvancedType.Sliced, topType = AdvancedType.Sliced;
    protected static Vector2[] mTempPos = new Vector2[4];
    protected static Vector2[] mTempUVs = new Vector2[4];

    public virtual Type type { get => mType; set { mType = value; MarkAsChanged(); } }
    public Flip flip { get => mFlip; set { mFlip = value; MarkAsChanged(); } }
    public FillDirection fillDirection { get => mFillDirection; set { mFillDirection = value; mChanged = true; } }
    public float fillAmount { get => mFillAmount; set { var v = Mathf.Clamp01(value); if (mFillAmount != v) { mFillAmount = v; mChanged = true; } } }
    public bool invert { get => mInvert; set { mInvert = value; mChanged = true; } }
    public virtual float pixelSize => 1f;
    public bool hasBorder => border != Vector4.zero;
    public virtual bool premultipliedAlpha => false;
    protected virtual void Fill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols, Rect outer, Rect inner) { }
    protected virtual void FilledFill(List<Vector3> verts, List<Vector2> uvs, List<Color> cols) { }
}

[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
    public int borderLeft, borderRight, borderTop, borderBottom;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;
    public bool hasBorder => (borderLeft | borderRight | borderTop | borderBottom) != 0;
    public bool hasPadding => (paddingLeft | paddingRight | paddingTop | paddingBottom) != 0;
    public void SetRect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public void CopyFrom(UISpriteData s) { name = s.name; x = s.x; y = s.y; width = s.width; height = s.height; borderLeft = s.borderLeft; borderRight = s.borderRight; borderTop = s.borderTop; borderBottom = s.borderBottom; paddingLeft = s.paddingLeft; paddingRight = s.paddingRight; paddingTop = s.paddingTop; paddingBottom = s.paddingBottom; }
}

/// <summary>Atlas: sprites by name; a sprite that is not listed is answered with a blank 64x64 entry.</summary>
public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] float mPixelSize = 1f;
    public Material spriteMaterial { get => material; set => material = value; }
    public Texture texture => material != null ? material.mainTexture : null;
    public List<UISpriteData> spriteList { get => mSprites; set => mSprites = value; }
    public float pixelSize { get => mPixelSize; set => mPixelSize = value; }
    public bool premultipliedAlpha => false;
    public UIAtlas replacement { get; set; }
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        var s = mSprites.FirstOrDefault(x => x.name == name);
        // An unknown name gets a new blank 64x64 entry, which is also appended to mSprites, so the
        // list grows with each new name asked for; NGUI's atlas returns null for a sprite it does
        // not hold and adds nothing.
        if (s == null) { s = new UISpriteData { name = name, width = 64, height = 64 }; mSprites.Add(s); }
        return s;
    }
    public BetterList<string> GetListOfSprites() { var l = new BetterList<string>(); foreach (var s in mSprites) l.Add(s.name); return l; }
    /// <summary>
    /// Both change notifications are empty in this stub; in NGUI they make the sprites and labels
    /// that use the atlas refresh.
    /// </summary>
    public void MarkAsChanged() { }
    public void MarkSpriteListAsChanged() { }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [NonSerialized] UISpriteData mSprite;

    public UIAtlas atlas { get => mAtlas; set { if (mAtlas != value) { mAtlas = value; mSprite = null; MarkAsChanged(); } } }
    public string spriteName { get => mSpriteName; set { if (mSpriteName != value) { mSpriteName = value; mSprite = null; mChanged = true; } } }
    public bool isValid => GetAtlasSprite() != null;
    public override Material material { get => mAtlas != null ? mAtlas.spriteMaterial : mMat; set => base.material = value; }
    public override Texture mainTexture { get => material != null ? material.mainTexture : null; set { } }
    public override Shader shader { get => material != null ? material.shader : null; set { } }
    public override float pixelSize => mAtlas != null ? mAtlas.pixelSize : 1f;
    public UISpriteData GetAtlasSprite()
    {
        if (mSprite != null && mSprite.name == mSpriteName) return mSprite;
        return mSprite = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : string.IsNullOrEmpty(mSpriteName) ? null : new UISpriteData { name = mSpriteName, width = 64, height = 64 };
    }
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        var sp = GetAtlasSprite();
        if (sp != null && (type == Type.Simple || type == Type.Filled || !sp.hasBorder)) { width = Mathf.RoundToInt(sp.width * pixelSize) + sp.paddingLeft + sp.paddingRight; height = Mathf.RoundToInt(sp.height * pixelSize) + sp.paddingTop + sp.paddingBottom; }
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Rect mRect = new Rect(0, 0, 1, 1);
    [SerializeField] Texture mTexture;
    [SerializeField] Shader mShader;
    public override Texture mainTexture { get => mTexture != null ? mTexture : mMat != null ? mMat.mainTexture : null; set { if (mTexture != value) { mTexture = value; MarkAsChanged(); } } }
    public override Material material { get => mMat; set { mMat = value; MarkAsChanged(); } }
    public override Shader shader { get => mMat != null ? mMat.shader : mShader; set { mShader = value; MarkAsChanged(); } }
    public Rect uvRect { get => mRect; set { mRect = value; MarkAsChanged(); } }
    public override void MakePixelPerfect() { base.MakePixelPerfect(); var t = mainTexture; if (t != null) { width = t.width; height = t.height; } }
}

public class UIFont : MonoBehaviour
{
    [SerializeField] Material mMat;
    [SerializeField] int mSize = 16;
    public Material material { get => mMat; set => mMat = value; }
    public int defaultSize { get => mSize; set => mSize = value; }
    public Texture texture => mMat != null ? mMat.mainTexture : null;
    public UIAtlas atlas { get; set; }
    public Font dynamicFont { get; set; }
    public bool isDynamic => dynamicFont != null;
    public UIFont replacement { get; set; }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Modifier { None, ToUppercase, ToLowercase, Custom = 255 }

    [SerializeField] protected string mText = "";
    [SerializeField] protected int mFontSize = 16;
    [SerializeField] protected FontStyle mFontStyle = FontStyle.Normal;
    [SerializeField] protected NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] protected bool mEncoding = true;
    [SerializeField] protected int mMaxLineCount;
    [SerializeField] protected Effect mEffectStyle = Effect.None;
    [SerializeField] protected Color mEffectColor = Color.black;
    [SerializeField] protected Vector2 mEffectDistance = Vector2.one;
    [SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] protected bool mApplyGradient;
    [SerializeField] protected Color mGradientTop = Color.white, mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
    [SerializeField] protected int mSpacingX, mSpacingY;
    [SerializeField] protected float mFloatSpacingX, mFloatSpacingY;
    [SerializeField] protected bool mUseFloatSpacing;
    [SerializeField] protected UIFont mFont;
    [SerializeField] protected Font mTrueTypeFont;
    public Modifier modifier = Modifier.None;
    string mProcessed;

    public virtual string text
    {
        get => mText;
        set
        {
            if (mText == value) return;
            mText = value ?? "";
            mProcessed = null;
            MarkAsChanged();
            if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) ProcessText();
        }
    }
    public int fontSize { get => mFontSize; set { mFontSize = Mathf.Clamp(value, 0, 256); MarkAsChanged(); } }
    public int defaultFontSize => mFont != null ? mFont.defaultSize : mFontSize;
    public int finalFontSize => mFontSize;
    public FontStyle fontStyle { get => mFontStyle; set => mFontStyle = value; }
    public NGUIText.Alignment alignment { get => mAlignment; set => mAlignment = value; }
    public bool supportEncoding { get => mEncoding; set => mEncoding = value; }
    public int maxLineCount { get => mMaxLineCount; set => mMaxLineCount = value; }
    public Effect effectStyle { get => mEffectStyle; set => mEffectStyle = value; }
    public Color effectColor { get => mEffectColor; set => mEffectColor = value; }
    public Vector2 effectDistance { get => mEffectDistance; set => mEffectDistance = value; }
    public Overflow overflowMethod { get => mOverflow; set { mOverflow = value; ProcessText(); } }
    public bool applyGradient { get => mApplyGradient; set => mApplyGradient = value; }
    public Color gradientTop { get => mGradientTop; set => mGradientTop = value; }
    public Color gradientBottom { get => mGradientBottom; set => mGradientBottom = value; }
    public int spacingX { get => mSpacingX; set => mSpacingX = value; }
    public int spacingY { get => mSpacingY; set => mSpacingY = value; }
    public float floatSpacingX { get => mFloatSpacingX; set => mFloatSpacingX = value; }
    public float floatSpacingY { get => mFloatSpacingY; set => mFloatSpacingY = value; }
    public bool useFloatSpacing { get => mUseFloatSpacing; set => mUseFloatSpacing = value; }
    public float effectiveSpacingX => mUseFloatSpacing ? mFloatSpacingX : mSpacingX;
    public UIFont bitmapFont { get => mFont; set => mFont = value; }
    public Font trueTypeFont { get => mTrueTypeFont; set => mTrueTypeFont = value; }
    public Object ambigiousFont { get => (Object)mFont ?? mTrueTypeFont; set { mFont = value as UIFont; mTrueTypeFont = value as Font; } }
    public bool multiLine { get => mMaxLineCount != 1; set => mMaxLineCount = value ? 0 : 1; }
    public string processedText { get { if (mProcessed == null) ProcessText(); return mProcessed; } }
    /// <summary>Approximate printed size: half the font size per character, one font size (plus spacing) per line.</summary>
    public Vector2 printedSize
    {
        get
        {
            var lines = (processedText ?? "").Split('\n');
            float w = lines.Max(l => StripCodes(l).Length) * (mFontSize * 0.5f + effectiveSpacingX);
            float h = lines.Length * mFontSize + (lines.Length - 1) * mSpacingY;
            return new Vector2(w, h);
        }
    }
    public override Vector4 drawingDimensions => base.drawingDimensions;
    public override Material material { get => mMat != null ? mMat : mFont != null ? mFont.material : null; set => base.material = value; }
    public override Texture mainTexture { get => mFont != null ? mFont.texture : null; set { } }

    static string StripCodes(string s) => mEncodingRegex.Replace(s ?? "", "");
    static readonly System.Text.RegularExpressions.Regex mEncodingRegex = new System.Text.RegularExpressions.Regex(@"\[[0-9a-fA-F]{6}\]|\[[0-9a-fA-F]{8}\]|\[-\]|\[/?[bisu]\]|\[/?sub\]|\[/?sup\]|\[/?url[^\]]*\]|\[c\]|\[/c\]");

    public void ProcessText() => ProcessText(false, true);
    public void ProcessText(bool legacyMode, bool full)
    {
        var t = mText ?? "";
        if (modifier == Modifier.ToUppercase) t = t.ToUpperInvariant(); else if (modifier == Modifier.ToLowercase) t = t.ToLowerInvariant();
        if (mMaxLineCount > 0) t = string.Join("\n", t.Split('\n').Take(mMaxLineCount));
        mProcessed = t;
        if (mOverflow == Overflow.ResizeFreely) { var s = printedSize; mWidth = Math.Max(minWidth, Mathf.RoundToInt(s.x)); mHeight = Math.Max(minHeight, Mathf.RoundToInt(s.y)); }
        else if (mOverflow == Overflow.ResizeHeight) { mHeight = Math.Max(minHeight, Mathf.RoundToInt(printedSize.y)); }
    }
    /// <summary>Raises the widget's onChange notification.</summary>
    public void InvokeOnChange() => onChange?.Invoke();
    public void UpdateNGUIText() { NGUIText.fontSize = mFontSize; NGUIText.regionWidth = mWidth; NGUIText.regionHeight = mHeight; }
    /// <summary>
    /// Returns the text unchanged and always reports that it fits, so neither overload wraps or
    /// trims; NGUI breaks the text into lines to fit the label's size and returns false when it
    /// does not fit.
    /// </summary>
    public bool Wrap(string text, out string final) { final = text; return true; }
    public bool Wrap(string text, out string final, int height) { final = text; return true; }
    public void AssumeNaturalSize() => MakePixelPerfect();
    public override void MakePixelPerfect() { base.MakePixelPerfect(); if (mOverflow == Overflow.ResizeFreely) ProcessText(); }
    /// <summary>
    /// Fixed answers in this stub: no link or word is found, and the character index is always 0;
    /// NGUI tests the position against the printed glyphs.
    /// </summary>
    public string GetUrlAtPosition(Vector3 worldPos) => null;
    public string GetWordAtPosition(Vector3 worldPos) => null;
    public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise) => 0;
    /// <summary>
    /// These three are empty here and change nothing.
    /// </summary>
    public void SetCurrentProgress() { }
    public void SetCurrentPercent() { }
    public void SetCurrentSelection() { }
}

namespace UnityEngine
{
public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
public class Font : Object
{
    public Material material { get; set; }
    public bool dynamic => true;
    public int fontSize { get; set; } = 16;
    public static Font CreateDynamicFontFromOSFont(string name, int size) => new Font { name = name, fontSize = size };
}
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
    public static readonly BetterList<UIDrawCall> list = new BetterList<UIDrawCall>();
    public static BetterList<UIDrawCall> activeList => list;
    public static BetterList<UIDrawCall> inactiveList { get; } = new BetterList<UIDrawCall>();
    public int depthStart, depthEnd, widgetCount;
    public UIPanel manager, panel;
    public Material baseMaterial { get; set; }
    public Material dynamicMaterial { get; set; }
    public Texture mainTexture { get; set; }
    public Shader shader { get; set; }
    public int renderQueue { get; set; }
    public int sortingOrder { get; set; }
    public string sortingLayerName { get; set; }
    public int finalRenderQueue => renderQueue;
    public bool isDirty { get; set; }
    public static void ReleaseInactive() => inactiveList.Clear();
    public static void ReleaseAll() { list.Clear(); inactiveList.Clear(); }
    /// <summary>
    /// Always 0 in this stub, whatever the panel; NGUI counts the active draw calls that belong to
    /// that panel.
    /// </summary>
    public static int Count(UIPanel panel) => 0;
}

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public static readonly List<UIPanel> list = new List<UIPanel>();
    public OnClippingMoved onClipMove;
    public bool showInPanelTool = true, generateNormals, widgetsAreStatic, cullWhileDragging = true, alwaysOnScreen, anchorOffset, softBorderPadding = true;
    public bool roundWidgetPositions;
    [NonSerialized] public List<UIWidget> widgets = new List<UIWidget>();
    [NonSerialized] public List<UIDrawCall> drawCalls = new List<UIDrawCall>();
    [NonSerialized] public Vector4 drawCallClipRange = new Vector4(0, 0, 1, 1);

    [SerializeField] float mAlpha = 1f;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0, 0, 300, 200);
    [SerializeField] Vector2 mClipSoftness = new Vector2(4, 4);
    [SerializeField] int mDepth;
    [SerializeField] int mSortingOrder;
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha { get => mAlpha; set { var v = Mathf.Clamp01(value); if (mAlpha != v) { mAlpha = v; foreach (var w in GetComponentsInChildren<UIWidget>(true)) w.Invalidate(false); } } }
    public int depth { get => mDepth; set { mDepth = value; list.Sort((a, b) => a.mDepth.CompareTo(b.mDepth)); } }
    public int sortingOrder { get => mSortingOrder; set => mSortingOrder = value; }
    public string sortingLayerName { get; set; }
    public UIDrawCall.Clipping clipping { get => mClipping; set => mClipping = value; }
    public bool hasClipping => mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask;
    public bool hasCumulativeClipping => hasClipping;
    public UIPanel parentPanel => transform.parent != null ? transform.parent.GetComponentInParent<UIPanel>() : null;
    public int clipCount { get { int n = 0; for (var p = this; p != null; p = p.parentPanel) if (p.hasClipping) n++; return n; } }
    public Vector2 clipOffset { get => mClipOffset; set { if (mClipOffset != value) { mClipOffset = value; onClipMove?.Invoke(this); } } }
    public Vector4 baseClipRegion { get => mClipRange; set { if (mClipRange != value) { mClipRange = value; onClipMove?.Invoke(this); } } }
    public Vector4 finalClipRegion
    {
        get
        {
            var size = GetViewSize();
            if (mClipping != UIDrawCall.Clipping.None) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
            return new Vector4(0, 0, size.x, size.y);
        }
    }
    public Vector2 clipSoftness { get => mClipSoftness; set => mClipSoftness = value; }
    public float width => GetViewSize().x;
    public float height => GetViewSize().y;
    public Texture2D clipTexture { get; set; }
    public bool halfPixelOffset => false;
    public bool usedForUI => true;
    public override bool canBeAnchored => mClipping != UIDrawCall.Clipping.None;
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        var r = root; var h = r != null ? r.activeHeight : Screen.height;
        return new Vector2(h * Screen.width / (float)Math.Max(1, Screen.height), h);
    }
    public override Vector3[] localCorners
    {
        get
        {
            var cr = finalClipRegion; float x0 = cr.x - 0.5f * cr.z, y0 = cr.y - 0.5f * cr.w, x1 = x0 + cr.z, y1 = y0 + cr.w;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }
    public override Vector3[] worldCorners { get { var l = localCorners; for (int i = 0; i < 4; i++) l[i] = cachedTransform.TransformPoint(l[i]); return l; } }
    public override float CalculateFinalAlpha(int frameID) { var p = parentPanel; return finalAlpha = mAlpha * (p != null ? p.CalculateFinalAlpha(frameID) : 1f); }

    public bool IsVisible(Vector3 worldPos)
    {
        if (mAlpha < 0.001f) return false;
        if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip) return true;
        var c = worldCorners; var p = cachedTransform.InverseTransformPoint(worldPos); var l = localCorners;
        return p.x >= l[0].x && p.y >= l[0].y && p.x <= l[2].x && p.y <= l[2].y;
    }
    public bool IsVisible(UIWidget w) => w != null && IsVisible(w.worldCenter);
    public bool Affects(UIWidget w) => w != null && w.panel == this;
    public void Refresh() { foreach (var w in widgets) w.SetDirty(); }
    /// <summary>
    /// Empty here, so no draw calls are made and drawCalls stays as it is; NGUI rebuilds the
    /// panel's draw calls from its widgets.
    /// </summary>
    public void RebuildAllDrawCalls() { }
    public void SetDirty() { foreach (var w in widgets) w.SetDirty(); }
    public void SortWidgets() => widgets.Sort((a, b) => a.depth.CompareTo(b.depth));
    public void AddWidget(UIWidget w) { if (!widgets.Contains(w)) { widgets.Add(w); w.panel = this; } }
    public void RemoveWidget(UIWidget w) { widgets.Remove(w); }
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        var cr = finalClipRegion; float offsetX = cr.z * 0.5f, offsetY = cr.w * 0.5f;
        var minRect = new Vector2(min.x, min.y); var maxRect = new Vector2(max.x, max.y);
        var minArea = new Vector2(cr.x - offsetX, cr.y - offsetY); var maxArea = new Vector2(cr.x + offsetX, cr.y + offsetY);
        if (softBorderPadding && mClipping == UIDrawCall.Clipping.SoftClip) { minArea.x += mClipSoftness.x; minArea.y += mClipSoftness.y; maxArea.x -= mClipSoftness.x; maxArea.y -= mClipSoftness.y; }
        return NGUIMath.ConstrainRect(minRect, maxRect, minArea, maxArea);
    }
    public bool ConstrainTargetToBounds(Transform target, ref Bounds targetBounds, bool immediate)
    {
        var offset = CalculateConstrainOffset(targetBounds.min, targetBounds.max);
        if (offset.sqrMagnitude > 0f)
        {
            if (immediate) { target.localPosition += offset; targetBounds.center += offset; }
            else { var sp = SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f); sp.ignoreTimeScale = true; sp.worldSpace = false; }
            return true;
        }
        return false;
    }
    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        var bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, target);
        return ConstrainTargetToBounds(target, ref bounds, immediate);
    }
    public static UIPanel Find(Transform trans) => trans != null ? trans.GetComponentInParent<UIPanel>() : null;
    /// <summary>
    /// The createIfMissing and layer arguments are ignored, so a transform with no panel above it
    /// gives null; NGUI creates a new panel in that case when createIfMissing is true.
    /// </summary>
    public static UIPanel Find(Transform trans, bool createIfMissing) => Find(trans);
    public static UIPanel Find(Transform trans, bool createIfMissing, int layer) => Find(trans);

    protected override void Awake() { base.Awake(); }
    protected override void OnEnable() { if (!list.Contains(this)) list.Add(this); base.OnEnable(); }
    protected override void OnDisable() { list.Remove(this); base.OnDisable(); }
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
    public static readonly List<UIRoot> list = new List<UIRoot>();
    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280, manualHeight = 720, minimumHeight = 320, maximumHeight = 1536;
    public bool fitWidth, fitHeight = true, adjustByDPI, shrinkPortraitUI;
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible) return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            if (fitWidth && !fitHeight) return Mathf.RoundToInt(manualWidth * Screen.height / (float)Math.Max(1, Screen.width));
            return manualHeight;
        }
    }
    public float pixelSizeAdjustment => GetPixelSizeAdjustment(Screen.height);
    public float GetPixelSizeAdjustment(int height) => height <= 0 ? 1f : activeHeight / (float)height;
    public static float GetPixelSizeAdjustment(GameObject go) { var r = go != null ? go.GetComponentInParent<UIRoot>() : null; return r != null ? r.pixelSizeAdjustment : 1f; }
    /// <summary>
    /// Empty in this stub, so the root's transform is never rescaled; NGUI sets the root's scale
    /// from activeHeight so the UI fits the screen.
    /// </summary>
    public void UpdateScale(bool updateAnchors = true) { }
    public static void Broadcast(string funcName) { foreach (var r in list) if (r) r.BroadcastMessage(funcName, null, SendMessageOptions.DontRequireReceiver); }
    public static void Broadcast(string funcName, object param) { foreach (var r in list) if (r) r.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver); }
    protected virtual void Awake() { }
    /// <summary>
    /// Adds without checking whether the root is already listed, unlike UIPanel.OnEnable above;
    /// NGUI's root also does not check.
    /// </summary>
    protected virtual void OnEnable() { list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }
}
