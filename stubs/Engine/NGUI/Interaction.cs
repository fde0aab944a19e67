// Stand-in for NGUI's input side (EventDelegate, UICamera, UIButtonColor, UIButton, UIToggle, UIProgressBar, UISlider, UIInput,
// UIPopupList, UIEventListener, UIEventTrigger, UIWidgetContainer). No device is read: a host "clicks" with UICamera.Click(go)
// (OnPress true, OnSelect, OnPress false, OnClick, as NGUI sends them) or holds it (PressDown, then Release), and UIButton.onClick / EventDelegate lists run their
// targets; it types with UIInput.Type (the keyboard's text, then its Done).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Imitates NGUI's event delegates, event camera and input widgets, which act only when a host
/// calls them. UICamera.Press, Select, Drag and Release keep one shared MouseOrTouch in
/// currentTouch and send NGUI's messages by SendMessage. The widgets answer those messages or their
/// value setters by running their EventDelegate lists, and each one uses its static current to
/// block a run inside a run. The host helpers Click, PressDown, HeldBackFrom and UIInput.Type are
/// extras that NGUI lacks, and RequiredTags, InputAnimationLocked and ignoreAllEvents can stop a
/// press before any message is sent.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public Object obj;
        public string field;
        [NonSerialized] public object mValue;
        public Type expectedType = typeof(void);
        public Parameter() { }
        public Parameter(Object obj, string field) { this.obj = obj; this.field = field; }
        public Parameter(object val) { mValue = val; }
        public object value
        {
            get
            {
                if (mValue != null) return mValue;
                if (obj == null || string.IsNullOrEmpty(this.field)) return obj;
                var t = obj.GetType();
                var p = t.GetProperty(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (p != null) return p.GetValue(obj, null);
                return t.GetField(this.field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(obj);
            }
            set => mValue = value;
        }
        public Type type => mValue != null ? mValue.GetType() : obj == null ? typeof(void) : obj.GetType();
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;
    public bool oneShot;
    [NonSerialized] Callback mCachedCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get => mTarget; set { mTarget = value; mCachedCallback = null; } }
    public string methodName { get => mMethodName; set { mMethodName = value; mCachedCallback = null; } }
    public Parameter[] parameters => mParameters ?? (mParameters = MethodFor()?.GetParameters().Select(_ => new Parameter()).ToArray() ?? new Parameter[0]);
    public bool isValid => mCachedCallback != null || mTarget != null && !string.IsNullOrEmpty(mMethodName);
    public bool isEnabled => mCachedCallback != null && !(mCachedCallback.Target is Object o && !o) || mTarget != null && mTarget.enabled;

    void Set(Callback call)
    {
        mCachedCallback = call;
        mTarget = call?.Target as MonoBehaviour;
        mMethodName = call?.Method.Name;
    }
    public void Set(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; mCachedCallback = null; mParameters = null; }

    MethodInfo MethodFor()
    {
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
        for (var t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == mMethodName);
            if (m != null) return m;
        }
        return null;
    }

    public bool Execute()
    {
        if (mCachedCallback != null)
        {
            if (mCachedCallback.Target is Object o && !o) return false;
            mCachedCallback();
            return true;
        }
        var m = MethodFor();
        if (m == null || !mTarget) return false;
        var ps = m.GetParameters();
        var args = ps.Length == 0 ? null : ps.Select((p, i) => i < parameters.Length ? parameters[i].value : null).ToArray();
        try { m.Invoke(mTarget, args); }
        catch (TargetInvocationException e) when (e.InnerException != null) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        return true;
    }
    public void Clear() { mTarget = null; mMethodName = null; mCachedCallback = null; mParameters = null; }

    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback cb) return mCachedCallback != null ? mCachedCallback.Equals(cb) : mTarget == (cb.Target as MonoBehaviour) && mMethodName == cb.Method.Name;
        if (obj is EventDelegate d) return mCachedCallback != null && d.mCachedCallback != null ? mCachedCallback.Equals(d.mCachedCallback) : mTarget == d.mTarget && mMethodName == d.mMethodName;
        return false;
    }
    public override int GetHashCode() => (mMethodName ?? "").GetHashCode();
    public override string ToString() => mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : mMethodName ?? "[delegate]";

    /// <summary>Runs each valid delegate of the list; one-shot ones are removed.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            var del = list[i];
            if (del != null)
            {
                try { del.Execute(); }
                catch (Exception ex) { Debug.LogException(ex); }
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot) { list.RemoveAt(i); continue; }
            }
            ++i;
        }
    }
    public static bool IsValid(List<EventDelegate> list) => list != null && list.Any(d => d != null && d.isValid);
    public static EventDelegate Set(List<EventDelegate> list, Callback callback) { if (list == null) return null; var d = new EventDelegate(callback); list.Clear(); list.Add(d); return d; }
    public static void Set(List<EventDelegate> list, EventDelegate del) { if (list == null) return; list.Clear(); list.Add(del); }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        var existing = list.FirstOrDefault(d => d != null && d.Equals(callback));
        if (existing != null) return existing;
        var ed = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(ed);
        return ed;
    }
    public static void Add(List<EventDelegate> list, EventDelegate ev) => Add(list, ev, ev.oneShot);
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || list.Any(d => d != null && d.Equals(ev))) return;
        list.Add(new EventDelegate { mTarget = ev.mTarget, mMethodName = ev.mMethodName, mCachedCallback = ev.mCachedCallback, mParameters = ev.mParameters, oneShot = oneShot });
    }
    public static bool Remove(List<EventDelegate> list, Callback callback) { if (list == null) return false; var i = list.FindIndex(d => d != null && d.Equals(callback)); if (i < 0) return false; list.RemoveAt(i); return true; }
    public static bool Remove(List<EventDelegate> list, EventDelegate ev) { if (list == null) return false; var i = list.FindIndex(d => d != null && d.Equals(ev)); if (i < 0) return false; list.RemoveAt(i); return true; }
}

/// <summary>NGUI's event camera. Holds the touch/selection state; UICamera.Click/Press/Drag let a host send NGUI's messages to an object.</summary>
public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }
    public enum ClickNotification { None, Always, BasedOnDelta }
    public enum EventType { World_3D, UI_3D, World_2D, UI_2D }
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);
    public delegate void MoveDelegate(Vector2 delta);

    public class MouseOrTouch
    {
        public KeyCode key = KeyCode.None;
        public Vector2 pos, lastPos, delta, totalDelta;
        public Camera pressedCam;
        public GameObject last, current, pressed, dragged;
        public float pressTime, clickTime;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true, pressStarted, dragStarted;
        public int ignoreDelta;
        public float deltaTime => RealTime.time - pressTime;
        public bool isOverUI => current != null && current.GetComponentInParent<UIRoot>() != null;
    }

    public static readonly BetterList<UICamera> list = new BetterList<UICamera>();
    /// <summary>Tags that input waits for: while any is present, NGUI input is held back.</summary>
    public static readonly List<string> RequiredTags = new List<string>();
    public static bool InputAnimationLocked;
    public static bool ignoreAllEvents, ignoreControllerInput;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static ControlScheme currentScheme = ControlScheme.Touch;
    public static Camera currentCamera;
    public static Vector3 lastWorldPosition;
    public static Vector2 lastEventPosition;
    public static RaycastHit lastHit;
    public static GameObject hoveredObject, selectedObject, fallThrough, genericEventHandler;
    public static KeyCode currentKey = KeyCode.None;
    public static bool isDragging;
    public static int dragCount;
    public static VoidDelegate onClick, onDoubleClick, onDragStart, onDragEnd, onDragOut, onDragOver;
    public static BoolDelegate onHover, onPress, onSelect, onTooltip;
    public static FloatDelegate onScroll;
    public static VectorDelegate onDrag;
    public static ObjectDelegate onDrop;
    public static KeyCodeDelegate onKey;
    public static MoveDelegate onMouseMove;

    public EventType eventType = EventType.UI_3D;
    public LayerMask eventReceiverMask = -1;
    public bool useMouse = true, useTouch = true, useKeyboard = true, useController = true, allowMultiTouch = true;
    /// <summary>
    /// Nothing here reads these thresholds. Drag starts on its first call and Click always clicks,
    /// whereas NGUI uses them to tell a drag from a click.
    /// </summary>
    public float dragThreshold = 4f, tooltipDelay = 1f, mouseClickThreshold = 10f, touchClickThreshold = 40f;

    public Camera cachedCamera => GetComponent<Camera>();
    public static Camera mainCamera { get { var c = list.size > 0 ? list[0] : null; return c != null ? c.cachedCamera : Camera.main; } }
    public static UICamera first => list.size > 0 ? list[0] : null;
    public static bool isOverUI => currentTouch != null ? currentTouch.isOverUI : hoveredObject != null && hoveredObject.GetComponentInParent<UIRoot>() != null;
    public static bool isOverButton => isOverUI && (currentTouch?.current ?? hoveredObject)?.GetComponentInParent<UIButton>() != null;
    /// <summary>
    /// At most 1 here, because only one touch exists. NGUI counts every active touch.
    /// </summary>
    public static int touchCount => currentTouch != null && currentTouch.pressed != null ? 1 : 0;
    public static GameObject currentTouchObject => currentTouch?.current;
    public static bool inputHasFocus => selectedObject != null && selectedObject.GetComponent<UIInput>() != null;
    public static bool IsPressed(GameObject go) => currentTouch != null && currentTouch.pressed == go;
    /// <summary>
    /// The id is ignored, so every id gives the one shared currentTouch. NGUI keeps a separate
    /// touch for each id.
    /// </summary>
    public static MouseOrTouch GetTouch(int id, bool createIfMissing = false) => currentTouch ?? (createIfMissing ? currentTouch = new MouseOrTouch() : null);
    /// <summary>
    /// Also ignores the id and always drops the only touch.
    /// </summary>
    public static void RemoveTouch(int id) { currentTouch = null; }
    public static bool IsHighlighted(GameObject go) => hoveredObject == go;
    public static UICamera FindCameraForLayer(int layer) { foreach (var c in list) if (c.cachedCamera != null && (c.cachedCamera.cullingMask & (1 << layer)) != 0) return c; return null; }
    /// <summary>
    /// Always false here, and it never sets hoveredObject or lastHit. NGUI raycasts through its
    /// event cameras to find the object under the position.
    /// </summary>
    public static bool Raycast(Vector3 inPos) => false;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy || ignoreAllEvents) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        if (genericEventHandler != null && genericEventHandler != go) genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    static MouseOrTouch Begin(GameObject go)
    {
        currentTouchID = -1;
        currentTouch = currentTouch ?? new MouseOrTouch();
        currentTouch.current = go;
        if (go != null) { lastWorldPosition = go.transform.position; currentCamera = mainCamera; }
        return currentTouch;
    }
    /// <summary>Host helper: a touch on an object, the way NGUI sends it: the object is under the touch (hovered) while
    /// it lasts, OnPress(true), the object becomes the selection (OnSelect(false) to the last one, OnSelect(true)),
    /// OnPress(false), OnClick. Returns false when input is held back (see HeldBack).</summary>
    public static bool Click(GameObject go)
    {
        if (!PressDown(go)) return false;
        Release(go);
        return true;
    }
    /// <summary>Host helper: a finger put down on an object and held there: it is hovered, gets OnPress(true) and becomes
    /// the selection, as in Click; Release ends the touch. Returns false when input is held back (see HeldBack).</summary>
    public static bool PressDown(GameObject go)
    {
        if (HeldBackFrom(go) != null) return false;
        hoveredObject = go;
        try
        {
            Press(go, true);
            Select(go);
        }
        catch { EndTouch(); throw; }
        return true;
    }
    /// <summary>Host helper: the finger held on the object (PressDown) lifts: OnPress(false), then OnClick, as NGUI sends them.</summary>
    public static void Release(GameObject go)
    {
        try
        {
            Press(go, false);
            Notify(go, "OnClick", null);
            onClick?.Invoke(go);
        }
        finally { EndTouch(); }
    }
    static void EndTouch() { currentTouch = null; currentTouchID = -100; hoveredObject = null; }
    /// <summary>Why NGUI input is held back from this object, or null: with RequiredTags set, only an object that
    /// carries (itself or a parent) a tag component (a component with a string field TagID) of a required tag gets it.</summary>
    public static string HeldBackFrom(GameObject go)
    {
        if (HeldBack == null) return null;
        if (ignoreAllEvents || InputAnimationLocked || go == null) return HeldBack;
        for (var t = go.transform; t != null; t = t.parent)
            foreach (var c in t.gameObject.GetComponents<Component>())
                if (c != null && c.GetType().GetField("TagID")?.GetValue(c) is string id && RequiredTags.Contains(id)) return null;
        return HeldBack;
    }
    /// <summary>Why NGUI input is held back now (ignoreAllEvents, RequiredTags, InputAnimationLocked), or null.</summary>
    public static string HeldBack => ignoreAllEvents ? "UICamera.ignoreAllEvents" : RequiredTags.Count > 0 ? "UICamera.RequiredTags: " + string.Join(", ", RequiredTags)
        : InputAnimationLocked ? "UICamera.InputAnimationLocked" : null;
    /// <summary>Makes the object the selection: OnSelect(false) to the last selected object, OnSelect(true) to this one.</summary>
    public static void Select(GameObject go)
    {
        if (selectedObject == go) return;
        var last = selectedObject;
        selectedObject = go;
        if (last != null) { Notify(last, "OnSelect", false); onSelect?.Invoke(last, false); }
        if (go != null) { Notify(go, "OnSelect", true); onSelect?.Invoke(go, true); }
    }
    public static void Press(GameObject go, bool pressed)
    {
        var t = Begin(go);
        t.pressed = pressed ? go : null;
        if (pressed) { t.pressTime = RealTime.time; t.totalDelta = Vector2.zero; }
        Notify(go, "OnPress", pressed);
        onPress?.Invoke(go, pressed);
    }
    public static void Drag(GameObject go, Vector2 delta)
    {
        var t = Begin(go);
        if (!t.dragStarted) { t.dragStarted = true; t.dragged = go; Notify(go, "OnDragStart", null); onDragStart?.Invoke(go); }
        t.delta = delta; t.totalDelta += delta; t.pos += delta;
        Notify(go, "OnDrag", delta); onDrag?.Invoke(go, delta);
    }
    public static void EndDrag(GameObject go)
    {
        var t = Begin(go);
        if (t.dragStarted) { Notify(go, "OnDragEnd", null); onDragEnd?.Invoke(go); }
        t.dragStarted = false; t.dragged = null;
    }

    protected virtual void Awake() { }
    protected virtual void OnEnable() { list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }
    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;
    [NonSerialized] protected Color mStartingColor;
    [NonSerialized] protected Color mDefaultColor;
    [NonSerialized] protected bool mInitDone;
    [NonSerialized] protected UIWidget mWidget;
    [NonSerialized] protected State mState = State.Normal;

    public State state { get => mState; set => SetState(value, false); }
    public Color defaultColor { get { if (!mInitDone) OnInit(); return mDefaultColor; } set { if (!mInitDone) OnInit(); mDefaultColor = value; if (mState == State.Normal) UpdateColor(true); } }
    public virtual bool isEnabled { get => enabled; set => enabled = value; }
    public void ResetDefaultColor() => defaultColor = mStartingColor;
    public void CacheDefaultColor() { if (!mInitDone) OnInit(); }

    void Start() { if (!mInitDone) OnInit(); if (!isEnabled) SetState(State.Disabled, true); }
    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
        mDefaultColor = mStartingColor = mWidget != null ? mWidget.color : Color.white;
    }
    protected virtual void OnEnable() { if (mInitDone) OnHover(false); }
    protected virtual void OnDisable() { if (mInitDone && mState != State.Normal) SetState(State.Normal, true); }
    protected virtual void OnHover(bool isOver) { if (isEnabled) { if (!mInitDone) OnInit(); SetState(isOver ? State.Hover : State.Normal, false); } }
    protected virtual void OnPress(bool isPressed) { if (isEnabled) { if (!mInitDone) OnInit(); SetState(isPressed ? State.Pressed : State.Normal, false); } }
    protected virtual void OnDragOver() { if (isEnabled) SetState(State.Pressed, false); }
    protected virtual void OnDragOut() { if (isEnabled) SetState(State.Normal, false); }
    public virtual void SetState(State state, bool instant) { if (!mInitDone) OnInit(); if (mState != state) { mState = state; UpdateColor(instant); } }
    /// <summary>
    /// Sets the color at once and ignores both instant and duration. NGUI tweens the widget to the
    /// state's color over duration unless instant is set.
    /// </summary>
    public void UpdateColor(bool instant)
    {
        if (mWidget == null) return;
        switch (mState)
        {
            case State.Hover: mWidget.color = hover; break;
            case State.Pressed: mWidget.color = pressed; break;
            case State.Disabled: mWidget.color = disabledColor; break;
            default: mWidget.color = mDefaultColor; break;
        }
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public bool dragHighlight;
    public string hoverSprite, pressedSprite, disabledSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [NonSerialized] protected UISprite mSprite;
    [NonSerialized] protected string mNormalSprite;

    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            var col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            var col = GetComponent<Collider>();
            if (col != null) col.enabled = value; else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }
    public string normalSprite { get { if (!mInitDone) OnInit(); return mNormalSprite; } set { if (!mInitDone) OnInit(); mNormalSprite = value; if (mSprite != null && mState == State.Normal) mSprite.spriteName = value; } }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        if (mSprite != null) mNormalSprite = mSprite.spriteName;
    }
    protected override void OnEnable() { if (isEnabled) { if (mInitDone) OnHover(false); } else SetState(State.Disabled, true); }
    protected override void OnDisable() { base.OnDisable(); }
    protected override void OnPress(bool isPressed) { base.OnPress(isPressed); }
    protected override void OnDragOut() { base.OnDragOut(); }
    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try { EventDelegate.Execute(onClick); }
            finally { current = null; }
        }
    }
    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        if (mSprite == null) return;
        switch (state)
        {
            case State.Normal: if (!string.IsNullOrEmpty(mNormalSprite)) mSprite.spriteName = mNormalSprite; break;
            case State.Hover: if (!string.IsNullOrEmpty(hoverSprite)) mSprite.spriteName = hoverSprite; break;
            case State.Pressed: if (!string.IsNullOrEmpty(pressedSprite)) mSprite.spriteName = pressedSprite; break;
            case State.Disabled: if (!string.IsNullOrEmpty(disabledSprite)) mSprite.spriteName = disabledSprite; break;
        }
    }
}

public class UIToggle : UIWidgetContainer
{
    public static readonly BetterList<UIToggle> list = new BetterList<UIToggle>();
    public static UIToggle current;
    public int group;
    public UIWidget activeSprite;
    public bool invertSpriteState;
    public Animator activeAnimation;
    public bool startsActive, instantTween, optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public delegate bool Validate(bool choice);
    public Validate validator;
    [NonSerialized] bool mIsActive = true;
    [NonSerialized] bool mStarted;

    public bool value { get => mStarted ? mIsActive : startsActive; set { if (!mStarted) startsActive = value; else if (group == 0 || value || optionCanBeNone || !mStarted) Apply(value, true, false); } }
    [Obsolete] public bool isChecked { get => value; set => this.value = value; }
    public bool isColliderEnabled { get { var c = GetComponent<Collider>(); return c == null || c.enabled; } }
    public static UIToggle GetActiveToggle(int group) { foreach (var t in list) if (t != null && t.group == group && t.mIsActive) return t; return null; }

    protected virtual void OnEnable() { list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }
    /// <summary>Applies the starting state and notifies onChange of it (a screen that set its tab before the first frame hears it now).</summary>
    public void Start() { if (mStarted) return; mIsActive = !startsActive; mStarted = true; Apply(startsActive, true, false); }
    protected virtual void OnClick() { if (enabled && isColliderEnabled && UICamera.currentTouch?.clickNotification != UICamera.ClickNotification.None) value = !value; }
    /// <summary>Sets the state and notifies onChange; with force the change is applied and notified even when the state is unchanged.</summary>
    public void Set(bool value, bool force = false) => Apply(value, true, force);
    void Apply(bool state, bool notify, bool force)
    {
        if (validator != null && !validator(state)) return;
        if (!mStarted) { mIsActive = state; startsActive = state; if (activeSprite != null) activeSprite.alpha = invertSpriteState ? (state ? 0f : 1f) : (state ? 1f : 0f); return; }
        if (mIsActive == state && !force) return;
        if (group != 0 && state)
            foreach (var t in list.ToArray()) if (t != this && t != null && t.group == group) t.Apply(false, true, false);
        mIsActive = state;
        // The alpha changes at once whatever instantTween says. NGUI tweens it unless instantTween
        // is set or the toggle is inactive.
        if (activeSprite != null) activeSprite.alpha = invertSpriteState ? (state ? 0f : 1f) : (state ? 1f : 0f);
        if (notify && current == null)
        {
            var tog = current; current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = tog; }
        }
        if (activeAnimation != null) activeAnimation.Play(state ? "Forward" : "Reverse");
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
    public delegate void OnDragFinished();
    public static UIProgressBar current;
    public OnDragFinished onDragFinished;
    public Transform thumb;
    [SerializeField] protected UIWidget mBG, mFG;
    [SerializeField] protected float mValue = 1f;
    [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;
    [NonSerialized] protected Transform mTrans;
    [NonSerialized] protected bool mIsDirty;
    [NonSerialized] protected Camera mCam;
    [NonSerialized] protected float mOffset;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public Transform cachedTransform => mTrans ? mTrans : (mTrans = transform);
    public Camera cachedCamera => mCam ? mCam : (mCam = NGUITools.FindCameraForLayer(gameObject.layer));
    public UIWidget foregroundWidget { get => mFG; set { mFG = value; mIsDirty = true; } }
    public UIWidget backgroundWidget { get => mBG; set { mBG = value; mIsDirty = true; } }
    public FillDirection fillDirection { get => mFill; set { mFill = value; ForceUpdate(); } }
    public float value
    {
        get => numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue;
        set => Set(value, true);
    }
    public float alpha { get => mFG != null ? mFG.alpha : mBG != null ? mBG.alpha : 1f; set { if (mFG != null) mFG.alpha = value; if (mBG != null) mBG.alpha = value; } }
    protected bool isHorizontal => mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft;
    protected bool isInverted => mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom;

    public void Set(float val, bool notify = true)
    {
        val = Mathf.Clamp01(val);
        if (mValue == val) return;
        var before = value;
        mValue = val;
        if (notify && before != value && current == null)
        {
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
        ForceUpdate();
    }
    public virtual void ForceUpdate()
    {
        mIsDirty = false;
        // Only a Filled foreground sprite follows the value here. NGUI also resizes other
        // foreground widgets through their drawRegion.
        if (mFG is UIBasicSprite s && s.type == UIBasicSprite.Type.Filled) s.fillAmount = isInverted ? 1f - value : value;
        if (thumb != null && mFG != null)
        {
            var c = mFG.localCorners;
            var p = isHorizontal ? Vector3.Lerp(Vector3.Lerp(c[0], c[1], 0.5f), Vector3.Lerp(c[2], c[3], 0.5f), isInverted ? 1 - value : value)
                                 : Vector3.Lerp(Vector3.Lerp(c[0], c[3], 0.5f), Vector3.Lerp(c[1], c[2], 0.5f), isInverted ? 1 - value : value);
            SetThumbPosition(mFG.cachedTransform.TransformPoint(p));
        }
    }
    protected virtual void SetThumbPosition(Vector3 worldPos) { if (thumb != null) thumb.position = worldPos; }
    /// <summary>The value under a screen position, along the foreground widget (or the background when there is none).</summary>
    protected float ScreenToValue(Vector2 screenPos)
    {
        var w = mFG != null ? mFG : mBG;
        if (w == null) return value;
        var cam = mCam != null ? mCam : cachedCamera;
        var plane = new Plane(w.cachedTransform.rotation * Vector3.back, w.cachedTransform.position);
        var ray = cam != null ? cam.ScreenPointToRay(screenPos) : new Ray(new Vector3(screenPos.x, screenPos.y, -1), Vector3.forward);
        if (!plane.Raycast(ray, out var dist)) return value;
        var local = w.cachedTransform.InverseTransformPoint(ray.GetPoint(dist));
        var c = w.localCorners;
        float v = isHorizontal ? Mathf.InverseLerp(c[0].x, c[2].x, local.x) : Mathf.InverseLerp(c[0].y, c[1].y, local.y);
        return isInverted ? 1f - v : v;
    }
    protected virtual void Start() { ForceUpdate(); }
    void Update() { if (mIsDirty) ForceUpdate(); }
    protected virtual void OnValidate() { }
}

public class UISlider : UIProgressBar
{
    public bool isColliderEnabled { get { var c = GetComponent<Collider>(); return c == null || c.enabled; } }
    /// <summary>
    /// Only reports the end of the press. NGUI's slider also sets the value from the pressed point
    /// when the press begins.
    /// </summary>
    protected virtual void OnPressBackground(GameObject go, bool isPressed) { if (!isPressed && onDragFinished != null) onDragFinished(); }
    /// <summary>
    /// Empty, so dragging on the slider never changes its value. NGUI sets the value from the
    /// pointer position on each drag.
    /// </summary>
    protected virtual void OnDragBackground(GameObject go, Vector2 delta) { }
    protected virtual void OnPressForeground(GameObject go, bool isPressed) { if (!isPressed && onDragFinished != null) onDragFinished(); }
    /// <summary>
    /// Empty as well, so a drag on the foreground or thumb leaves the value unchanged, unlike NGUI.
    /// </summary>
    protected virtual void OnDragForeground(GameObject go, Vector2 delta) { }
}

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public delegate char OnValidate(string text, int charIndex, char addedChar);
    public static UIInput current, selection;
    public UILabel label;
    public InputType inputType = InputType.Standard;
    public KeyboardType keyboardType = KeyboardType.Default;
    public bool hideInput, selectAllTextOnFocus = true, submitOnUnselect;
    public Validation validation = Validation.None;
    public int characterLimit;
    public string savedAs;
    public GameObject selectOnTab;
    public Color activeTextColor = Color.white, caretColor = new Color(1, 1, 1, 0.8f), selectionColor = new Color(1, 0.87f, 0.55f, 0.5f);
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnValidate onValidate;
    [SerializeField] protected string mValue;
    [NonSerialized] protected string mDefaultText = "";
    [NonSerialized] bool mSelected;

    public string defaultText { get => mDefaultText; set { mDefaultText = value; UpdateLabel(); } }
    public bool isSelected { get => mSelected; set { mSelected = value; if (value) selection = this; else if (selection == this) selection = null; } }
    public bool selected { get => isSelected; set => isSelected = value; }
    public int cursorPosition { get; set; }
    public int selectionStart { get; set; }
    public int selectionEnd { get; set; }
    public string value { get => mValue ?? ""; set => Set(value, true); }
    public string SetValueSilent { set => Set(value, false); }
    public void Set(string v, bool notify)
    {
        v = Validate(v ?? "");
        if (mValue == v) { UpdateLabel(); return; }
        mValue = v;
        if (!string.IsNullOrEmpty(savedAs)) { if (string.IsNullOrEmpty(v)) PlayerPrefs.DeleteKey(savedAs); else PlayerPrefs.SetString(savedAs, v); }
        UpdateLabel();
        if (notify) ExecuteOnChange();
    }
    public string Validate(string val)
    {
        if (string.IsNullOrEmpty(val)) return "";
        var sb = new System.Text.StringBuilder(val.Length);
        foreach (var c0 in val)
        {
            var c = onValidate != null ? onValidate(sb.ToString(), sb.Length, c0) : Validate(sb.ToString(), sb.Length, c0);
            if (c != 0) sb.Append(c);
        }
        var s = sb.ToString();
        if (characterLimit > 0 && s.Length > characterLimit) s = s.Substring(0, characterLimit);
        return s;
    }
    protected char Validate(string text, int pos, char ch)
    {
        switch (validation)
        {
            case Validation.Integer: return ch >= '0' && ch <= '9' || ch == '-' && pos == 0 && !text.Contains("-") ? ch : (char)0;
            case Validation.Float: return ch >= '0' && ch <= '9' || ch == '-' && pos == 0 || ch == '.' && !text.Contains(".") ? ch : (char)0;
            case Validation.Alphanumeric: return char.IsLetterOrDigit(ch) ? ch : (char)0;
            case Validation.Username: return char.IsLetterOrDigit(ch) || ch == '_' || ch == '-' ? char.ToLowerInvariant(ch) : (char)0;
            case Validation.Name: return char.IsLetter(ch) || ch == ' ' || ch == '\'' ? ch : (char)0;
            case Validation.Filename: return "/\\:*?\"<>|".IndexOf(ch) < 0 ? ch : (char)0;
            default: return ch;
        }
    }
    protected void ExecuteOnChange()
    {
        if (current != null || !EventDelegate.IsValid(onChange)) return;
        current = this;
        try { EventDelegate.Execute(onChange); } finally { current = null; }
    }
    public void Submit()
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onSubmit); } finally { current = null; }
        if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, value);
    }
    public void RemoveFocus() => isSelected = false;
    /// <summary>Host helper: the keyboard types text into this input (the value grows a character at a time, onChange at
    /// each change; with selectAllTextOnFocus the old text is replaced), then its Done submits (onSubmit) and ends the selection.</summary>
    public void Type(string text)
    {
        var start = selectAllTextOnFocus ? "" : value;
        if (text.Length == 0) value = start;
        for (int i = 1; i <= text.Length; i++) value = start + text.Substring(0, i);
        Submit();
        if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
        isSelected = false;
    }
    public void SaveValue() { if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, value); }
    public void LoadValue() { if (!string.IsNullOrEmpty(savedAs)) value = PlayerPrefs.GetString(savedAs, value); }
    public void UpdateLabel()
    {
        if (label == null) return;
        var v = mValue ?? "";
        label.text = string.IsNullOrEmpty(v) ? mDefaultText : inputType == InputType.Password ? new string('*', v.Length) : v;
    }
    protected virtual void Awake() { if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text; }
    protected virtual void Start() { if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) value = PlayerPrefs.GetString(savedAs); else UpdateLabel(); }
    protected virtual void OnSelect(bool isSelected) { this.isSelected = isSelected; if (!isSelected && submitOnUnselect) Submit(); }
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected string mSelectedItem;
    public bool isOpen { get; private set; }
    public object data { get { var i = items.IndexOf(mSelectedItem); return i >= 0 && i < itemData.Count ? itemData[i] : null; } }
    public string value { get => mSelectedItem; set => Set(value, true); }
    public void Set(string v, bool notify = true)
    {
        if (mSelectedItem == v) return;
        mSelectedItem = v;
        if (notify && current == null) { current = this; try { EventDelegate.Execute(onChange); } finally { current = null; } }
    }
    public void Clear() { items.Clear(); itemData.Clear(); }
    public void AddItem(string text) { items.Add(text); itemData.Add(text); }
    public void AddItem(string text, object data) { items.Add(text); itemData.Add(data); }
    public void RemoveItem(string text) { var i = items.IndexOf(text); if (i >= 0) { items.RemoveAt(i); itemData.RemoveAt(i); } }
    /// <summary>
    /// Only sets isOpen, and no drop-down of items is built or shown. NGUI creates the list from
    /// items when the popup opens.
    /// </summary>
    public void Show() => isOpen = true;
    public void Close() => isOpen = false;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);
    public object parameter;
    public VoidDelegate onSubmit, onClick, onDoubleClick, onDragStart, onDragEnd, onDragOver, onDragOut;
    public BoolDelegate onHover, onPress, onSelect, onTooltip;
    public FloatDelegate onScroll;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;
    public KeyCodeDelegate onKey;
    void OnSubmit() => onSubmit?.Invoke(gameObject);
    void OnClick() => onClick?.Invoke(gameObject);
    void OnDoubleClick() => onDoubleClick?.Invoke(gameObject);
    void OnHover(bool isOver) => onHover?.Invoke(gameObject, isOver);
    void OnPress(bool isPressed) => onPress?.Invoke(gameObject, isPressed);
    void OnSelect(bool selected) => onSelect?.Invoke(gameObject, selected);
    void OnScroll(float delta) => onScroll?.Invoke(gameObject, delta);
    void OnDragStart() => onDragStart?.Invoke(gameObject);
    void OnDrag(Vector2 delta) => onDrag?.Invoke(gameObject, delta);
    void OnDragOver() => onDragOver?.Invoke(gameObject);
    void OnDragOut() => onDragOut?.Invoke(gameObject);
    void OnDragEnd() => onDragEnd?.Invoke(gameObject);
    void OnDrop(GameObject go) => onDrop?.Invoke(gameObject, go);
    void OnKey(KeyCode key) => onKey?.Invoke(gameObject, key);
    void OnTooltip(bool show) => onTooltip?.Invoke(gameObject, show);
    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;
    public List<EventDelegate> onHoverOver = new List<EventDelegate>(), onHoverOut = new List<EventDelegate>(), onPress = new List<EventDelegate>(),
        onRelease = new List<EventDelegate>(), onSelect = new List<EventDelegate>(), onDeselect = new List<EventDelegate>(), onClick = new List<EventDelegate>(),
        onDoubleClick = new List<EventDelegate>(), onDragStart = new List<EventDelegate>(), onDragEnd = new List<EventDelegate>(),
        onDragOver = new List<EventDelegate>(), onDragOut = new List<EventDelegate>(), onDrag = new List<EventDelegate>();
    public bool isColliderEnabled { get { var c = GetComponent<Collider>(); return c == null || c.enabled; } }
    void Run(List<EventDelegate> l) { if (current != null || !isColliderEnabled) return; current = this; try { EventDelegate.Execute(l); } finally { current = null; } }
    void OnHover(bool isOver) => Run(isOver ? onHoverOver : onHoverOut);
    void OnPress(bool pressed) => Run(pressed ? onPress : onRelease);
    void OnSelect(bool selected) => Run(selected ? onSelect : onDeselect);
    void OnClick() => Run(onClick);
    void OnDoubleClick() => Run(onDoubleClick);
    void OnDragStart() => Run(onDragStart);
    void OnDragEnd() => Run(onDragEnd);
    void OnDragOver(GameObject go) => Run(onDragOver);
    void OnDragOut(GameObject go) => Run(onDragOut);
    void OnDrag(Vector2 delta) => Run(onDrag);
}
