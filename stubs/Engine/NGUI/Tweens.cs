// Stand-in for NGUI's tweeners and animated helpers (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenScale, AnimatedAlpha,
// AnimatedColor): they advance with the frames (Update) and call their onFinished delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UITweener keeps the timing, easing and finishing logic in DoUpdate and Sample, and each subclass
/// only maps the eased factor onto its value in OnUpdate. Begin resets a component to a one-shot
/// forward tween, and a duration of 0 or less makes the subclasses' Begin jump straight to the end
/// value.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }
    public static UITweener current;
    public Method method = Method.Linear;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public bool ignoreTimeScale = true, useFixedUpdate;
    public float delay, duration = 1f;
    public bool steeperCurves;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;
    [NonSerialized] protected bool mStarted;
    [NonSerialized] protected float mStartTime, mDuration, mAmountPerDelta = 1000f, mFactor;

    public float amountPerDelta { get { if (duration == 0f) return 1000f; if (mDuration != duration) { mDuration = duration; mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta); } return mAmountPerDelta; } }
    public float tweenFactor { get => mFactor; set => mFactor = Mathf.Clamp01(value); }
    public bool isForward => amountPerDelta >= 0;

    protected virtual void Reset() { if (!mStarted) { SetStartToCurrentValue(); SetEndToCurrentValue(); } }
    protected virtual void Start() { DoUpdate(); }
    protected virtual void Update() { if (!useFixedUpdate) DoUpdate(); }
    protected virtual void FixedUpdate() { if (useFixedUpdate) DoUpdate(); }
    protected void DoUpdate()
    {
        float delta = ignoreTimeScale && !useFixedUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale && !useFixedUpdate ? Time.unscaledTime : Time.time;
        if (!mStarted) { delta = 0; mStarted = true; mStartTime = time + delay; }
        if (time < mStartTime) return;
        mFactor += duration == 0f ? 1f : amountPerDelta * delta;
        if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current != this)
            {
                var before = current; current = this;
                EventDelegate.Execute(onFinished);
                if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
                current = before;
            }
        }
        else Sample(mFactor, false);
    }
    public void SetOnFinished(EventDelegate.Callback del) => EventDelegate.Set(onFinished, del);
    public void SetOnFinished(EventDelegate del) => EventDelegate.Set(onFinished, del);
    public void AddOnFinished(EventDelegate.Callback del) => EventDelegate.Add(onFinished, del);
    public void AddOnFinished(EventDelegate del) => EventDelegate.Add(onFinished, del);
    public void RemoveOnFinished(EventDelegate del) { onFinished?.Remove(del); }
    protected virtual void OnDisable() { mStarted = false; }
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn) { val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); if (steeperCurves) val *= val; }
        else if (method == Method.EaseOut) { val = Mathf.Sin(0.5f * Mathf.PI * val); if (steeperCurves) { val = 1f - val; val = 1f - val * val; } }
        else if (method == Method.EaseInOut) { const float pi2 = Mathf.PI * 2f; val = val - Mathf.Sin(val * pi2) / pi2; }
        else if (method == Method.BounceIn) val = BounceLogic(val);
        else if (method == Method.BounceOut) val = 1f - BounceLogic(1f - val);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }
    float BounceLogic(float val)
    {
        if (val < 0.363636f) val = 7.5685f * val * val;
        else if (val < 0.727272f) val = 7.5625f * (val -= 0.545454f) * val + 0.75f;
        else if (val < 0.909090f) val = 7.5625f * (val -= 0.818181f) * val + 0.9375f;
        else val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
        return val;
    }
    public void Play() => Play(true);
    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);
    public virtual void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        if (!enabled) { enabled = true; mStarted = false; }
        DoUpdate();
    }
    public void ResetToBeginning() { mStarted = false; mFactor = amountPerDelta < 0f ? 1f : 0f; Sample(mFactor, false); }
    public void Toggle() { if (mFactor > 0f) mAmountPerDelta = -amountPerDelta; else mAmountPerDelta = Mathf.Abs(amountPerDelta); enabled = true; }
    protected abstract void OnUpdate(float factor, bool isFinished);
    public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
    {
        var comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.mStarted = false; comp.mFactor = 0f; comp.duration = duration; comp.mDuration = 0; comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once; comp.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
        comp.eventReceiver = null; comp.callWhenFinished = null; comp.onFinished.Clear(); comp.delay = delay;
        comp.enabled = true;
        return comp;
    }
    public virtual void SetStartToCurrentValue() { }
    public virtual void SetEndToCurrentValue() { }
}

public class TweenAlpha : UITweener
{
    [Range(0f, 1f)] public float from = 1f;
    [Range(0f, 1f)] public float to = 1f;
    [NonSerialized] UIRect mRect; [NonSerialized] Material mMat;
    UIRect rect { get { if (mRect == null) mRect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>(); return mRect; } }
    public float value
    {
        get => rect != null ? rect.alpha : mMat != null ? mMat.color.a : 1f;
        set { if (rect != null) rect.alpha = value; else { var r = GetComponent<Renderer>(); if (r != null) { mMat = r.material; var c = mMat.color; c.a = value; mMat.color = c; } } }
    }
    protected override void OnUpdate(float factor, bool isFinished) => value = Mathf.Lerp(from, to, factor);
    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        var comp = Begin<TweenAlpha>(go, duration, delay);
        comp.from = comp.value; comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() => from = value;
    public override void SetEndToCurrentValue() => to = value;
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    [NonSerialized] UIWidget mWidget; [NonSerialized] Renderer mRenderer; [NonSerialized] bool mCached;
    void Cache() { mCached = true; mWidget = GetComponent<UIWidget>(); if (mWidget == null) mRenderer = GetComponent<Renderer>(); }
    public Color value
    {
        get { if (!mCached) Cache(); return mWidget != null ? mWidget.color : mRenderer != null ? mRenderer.material.color : Color.black; }
        set { if (!mCached) Cache(); if (mWidget != null) mWidget.color = value; else if (mRenderer != null) mRenderer.material.color = value; }
    }
    protected override void OnUpdate(float factor, bool isFinished) => value = Color.Lerp(from, to, factor);
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        var comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value; comp.to = color;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() => from = value;
    public override void SetEndToCurrentValue() => to = value;
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;
    public Vector3 value { get => worldSpace ? transform.position : transform.localPosition; set { if (worldSpace) transform.position = value; else transform.localPosition = value; } }
    protected override void OnUpdate(float factor, bool isFinished) => value = from * (1f - factor) + to * factor;
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) => Begin(go, duration, pos, false);
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        var comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace; comp.from = comp.value; comp.to = pos;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() => from = value;
    public override void SetEndToCurrentValue() => to = value;
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public bool updateTable;
    public Vector3 value { get => transform.localScale; set => transform.localScale = value; }
    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
        if (updateTable) { var t = NGUITools.FindInParents<UITable>(gameObject); if (t != null) t.repositionNow = true; }
    }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value; comp.to = scale;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
    public override void SetStartToCurrentValue() => from = value;
    public override void SetEndToCurrentValue() => to = value;
}

/// <summary>Applies its alpha to the UIRect (widget or panel) on the same object each LateUpdate.</summary>
public class AnimatedAlpha : MonoBehaviour
{
    [Range(0f, 1f)] public float alpha = 1f;
    [NonSerialized] UIWidget mWidget; [NonSerialized] UIPanel mPanel;
    public float Alpha { get => alpha; set => alpha = value; }
    protected virtual void OnEnable() { mWidget = GetComponent<UIWidget>(); mPanel = GetComponent<UIPanel>(); LateUpdate(); }
    protected virtual void LateUpdate() => OnLateUpdate();
    protected virtual void OnLateUpdate()
    {
        if (mWidget != null) mWidget.alpha = alpha;
        if (mPanel != null) mPanel.alpha = alpha;
    }
}

/// <summary>Applies its colour to the UIWidget on the same object each LateUpdate.</summary>
public class AnimatedColor : MonoBehaviour
{
    public Color color = Color.white;
    [NonSerialized] UIWidget mWidget;
    public Color Color { get => color; set => color = value; }
    protected virtual void OnEnable() { mWidget = GetComponent<UIWidget>(); LateUpdate(); }
    protected virtual void LateUpdate() => OnLateUpdate();
    protected virtual void OnLateUpdate() { if (mWidget != null) mWidget.color = color; }
}
