// Stand-in for DOTween (DG.Tweening): tweens, sequences, eases and the shortcut extensions that the project calls.
// Tweens advance with the stand-in's frames (EngineLoop.Ticked) and call their callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum TweenType { Tweener, Sequence, Callback }
    public enum AutoPlay { None, AutoPlaySequences, AutoPlayTweeners, All }

    public abstract class Tween : CustomYieldInstruction
    {
        public object id, target;
        public float timeScale = 1f;
        public bool isBackwards;
        public TweenCallback onPlay, onPause, onRewind, onUpdate, onStepComplete, onComplete, onKill;
        internal TweenCallback onStart;
        internal Ease easeType = DOTween.defaultEaseType;
        internal EaseFunction customEase;
        internal AnimationCurve easeCurve;
        internal float easeOvershootOrAmplitude = 1.70158f, easePeriod;
        internal float delay, elapsedDelay, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = DOTween.defaultAutoKill, isPlaying = true, isComplete, active = true, startupDone, playedOnce, independentUpdate;
        internal UpdateType updateType = UpdateType.Normal;
        internal Sequence sequenceParent;

        public override bool keepWaiting => active && !isComplete;
        public abstract float BaseDuration { get; }
        internal float Eased(float t, float duration)
        {
            if (easeCurve != null) return easeCurve.Evaluate(duration <= 0 ? 1 : t / duration);
            return EaseManager.Evaluate(easeType, customEase, t, duration, easeOvershootOrAmplitude, easePeriod);
        }

        internal abstract void Startup();
        internal abstract void Apply(float loopPosition, bool backwardsLoop);

        /// <summary>Moves the tween to a time (including all loops) and applies it; fires callbacks.</summary>
        internal void GotoTime(float total, bool fromUpdate)
        {
            if (!startupDone) { startupDone = true; Startup(); onStart?.Invoke(); }
            if (!playedOnce) { playedOnce = true; }
            var dur = BaseDuration;
            float full = loops < 0 ? float.PositiveInfinity : dur * loops;
            total = Math.Max(0, Math.Min(total, full));
            position = total;
            int loop = dur <= 0 ? (loops < 0 ? 0 : Math.Max(0, loops - 1)) : (int)Math.Floor(total / dur);
            if (loops >= 0 && loop >= loops) loop = loops - 1;
            float inLoop = dur <= 0 ? dur : total - loop * dur;
            bool yoyoBack = loopType == LoopType.Yoyo && loop % 2 == 1;
            var prevLoops = completedLoops;
            completedLoops = loop;
            Apply(yoyoBack ? dur - inLoop : inLoop, yoyoBack);
            if (loop > prevLoops) onStepComplete?.Invoke();
            onUpdate?.Invoke();
            if (total >= full && !isComplete)
            {
                isComplete = true; isPlaying = false;
                completedLoops = loops;
                onStepComplete?.Invoke();
                onComplete?.Invoke();
                if (autoKill && fromUpdate && sequenceParent == null) TweenManager.Kill(this);
            }
        }

        internal void Update(float dt)
        {
            if (!active || !isPlaying || isComplete) return;
            dt *= timeScale * DOTween.timeScale;
            if (elapsedDelay < delay) { elapsedDelay += dt; if (elapsedDelay < delay) return; dt = elapsedDelay - delay; }
            GotoTime(position + (isBackwards ? -dt : dt), true);
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool isRelative, isFrom;
        public abstract Tweener ChangeEndValue(object newEndValue, float newDuration = -1, bool snapStartValue = false);
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
        public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1);
    }

    public sealed class Sequence : Tween
    {
        class Item { public float start; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Item> m_Items = new List<Item>();
        float m_Duration, m_LastStart;
        public override float BaseDuration => m_Duration;
        internal Sequence() { }

        internal Sequence Add(Tween t, float at, bool isJoin = false)
        {
            if (t == null) return this;
            TweenManager.Remove(t);
            t.sequenceParent = this;
            m_Items.Add(new Item { start = at, tween = t });
            m_Duration = Math.Max(m_Duration, at + t.delay + (t.loops < 0 ? t.BaseDuration : t.BaseDuration * t.loops));
            if (!isJoin) m_LastStart = at;
            return this;
        }
        internal Sequence AddCallback(TweenCallback cb, float at) { m_Items.Add(new Item { start = at, callback = cb }); m_Duration = Math.Max(m_Duration, at); return this; }
        internal float End => m_Duration;
        internal float LastStart => m_LastStart;
        internal void Interval(float d) => m_Duration += d;
        internal void Shift(float d) { foreach (var i in m_Items) i.start += d; m_Duration += d; }

        internal override void Startup() { }
        /// <summary>
        /// The sequence's position goes straight to its items and Eased is never called, so SetEase
        /// on a Sequence has no effect in this stub, unlike DOTween, where a sequence's ease
        /// reshapes its whole timeline.
        /// </summary>
        internal override void Apply(float p, bool backwardsLoop)
        {
            foreach (var i in m_Items.OrderBy(x => x.start).ToArray())
            {
                if (i.callback != null)
                {
                    if (!i.fired && p >= i.start) { i.fired = true; i.callback(); }
                    else if (p < i.start) i.fired = false;
                    continue;
                }
                var t = i.tween;
                if (!t.active) continue;
                var local = p - i.start - t.delay;
                if (local < 0) { if (t.startupDone) t.GotoTime(0, false); continue; }
                if (!t.isComplete || local < t.position) { if (t.isComplete) t.isComplete = false; t.GotoTime(local, false); }
            }
        }
    }

    public static class DOTween
    {
        /// <summary>
        /// useSmoothDeltaTime is never read: frames always step with Time.deltaTime, whereas
        /// DOTween uses Time.smoothDeltaTime when it is set.
        /// </summary>
        public static bool useSafeMode = true, showUnityEditorReport, useSmoothDeltaTime;
        public static float timeScale = 1f;
        public static bool defaultAutoKill = true, defaultRecyclable;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
        /// <summary>
        /// Never read: every tween and sequence starts with isPlaying true, unlike DOTween, which
        /// leaves a tween paused when defaultAutoPlay excludes its kind.
        /// </summary>
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        /// <summary>
        /// All arguments are ignored and only a new helper is returned, unlike DOTween, which
        /// applies the recycling, safe mode and log settings passed in.
        /// </summary>
        public static DOTweenSettingsHelper Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) => new DOTweenSettingsHelper();
        /// <summary>
        /// Empty in this stub, so no capacity is reserved, while DOTween grows its tween pools to
        /// these sizes.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => TweenManager.Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        public static TweenerCore<double, double, NoOptions> To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
            => TweenManager.Add(new TweenerCore<double, double, NoOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => TweenManager.Add(new TweenerCore<int, int, NoOptions>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b));
        public static TweenerCore<long, long, NoOptions> To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
            => TweenManager.Add(new TweenerCore<long, long, NoOptions>(getter, setter, endValue, duration, (a, b, t) => (long)Math.Round(a + (b - a) * (double)t), (a, b) => a + b));
        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => TweenManager.Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b));
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => TweenManager.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b));
        public static TweenerCore<Vector4, Vector4, VectorOptions> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
            => TweenManager.Add(new TweenerCore<Vector4, Vector4, VectorOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => TweenManager.Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b));
        public static TweenerCore<Quaternion, Quaternion, NoOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Quaternion endValue, float duration)
            => TweenManager.Add(new TweenerCore<Quaternion, Quaternion, NoOptions>(getter, setter, endValue, duration, Quaternion.SlerpUnclamped, (a, b) => a * b));
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
            => TweenManager.Add(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(getter, setter, endValue, duration,
                (a, b, t) => Quaternion.SlerpUnclamped(Quaternion.Euler(a), Quaternion.Euler(b), t), (a, b) => a + b, q => q.eulerAngles));
        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            var c = getter(); c.a = endValue;
            return TweenManager.Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, c, duration,
                (a, b, t) => { var r = getter(); r.a = a.a + (b.a - a.a) * t; return r; }, (a, b) => a + b));
        }
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var v = startValue;
            return To(() => v, x => { v = x; setter(x); }, endValue, duration);
        }
        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        static IEnumerable<Tween> Matching(object targetOrId) => TweenManager.All.Where(t => Equals(t.id, targetOrId) || Equals(t.target, targetOrId));
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in Matching(targetOrId).ToArray()) { if (complete) t.Complete(); TweenManager.Kill(t); n++; }
            return n;
        }
        public static int KillAll(bool complete = false) { var all = TweenManager.All.ToArray(); foreach (var t in all) { if (complete) t.Complete(); TweenManager.Kill(t); } return all.Length; }
        public static int KillAll(bool complete, params object[] idsOrTargetsToExclude) { int n = 0; foreach (var t in TweenManager.All.ToArray()) if (!idsOrTargetsToExclude.Any(x => Equals(x, t.id) || Equals(x, t.target))) { if (complete) t.Complete(); TweenManager.Kill(t); n++; } return n; }
        public static void Clear(bool destroy = false) => TweenManager.Clear();
        public static void ClearCachedTweens() { }
        /// <summary>
        /// withCallbacks is ignored. Jumping to the end runs Sequence.Apply, which fires a
        /// sequence's inserted callbacks anyway, whereas DOTween fires them only when the flag is
        /// true.
        /// </summary>
        public static int Complete(object targetOrId, bool withCallbacks = false) { var l = Matching(targetOrId).ToArray(); foreach (var t in l) t.Complete(); return l.Length; }
        public static int CompleteAll(bool withCallbacks = false) { var l = TweenManager.All.ToArray(); foreach (var t in l) t.Complete(); return l.Length; }
        public static int Pause(object targetOrId) { var l = Matching(targetOrId).ToArray(); foreach (var t in l) t.Pause(); return l.Length; }
        public static int PauseAll() { var l = TweenManager.All.ToArray(); foreach (var t in l) t.Pause(); return l.Length; }
        public static int Play(object targetOrId) { var l = Matching(targetOrId).ToArray(); foreach (var t in l) t.Play(); return l.Length; }
        public static int PlayAll() { var l = TweenManager.All.ToArray(); foreach (var t in l) t.Play(); return l.Length; }
        public static int Restart(object targetOrId, bool includeDelay = true) { var l = Matching(targetOrId).ToArray(); foreach (var t in l) t.Restart(includeDelay); return l.Length; }
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false) => Matching(targetOrId).Any(t => !alsoCheckIfIsPlaying || t.isPlaying);
        public static int TotalPlayingTweens() => TweenManager.All.Count(t => t.isPlaying);
        public static List<Tween> PlayingTweens() => TweenManager.All.Where(t => t.isPlaying).ToList();
        public static List<Tween> PausedTweens() => TweenManager.All.Where(t => !t.isPlaying).ToList();
        public static List<Tween> TweensById(object id, bool playingOnly = false) { var l = TweenManager.All.Where(t => Equals(t.id, id) && (!playingOnly || t.isPlaying)).ToList(); return l.Count > 0 ? l : null; }
        public static List<Tween> TweensByTarget(object target, bool playingOnly = false) { var l = TweenManager.All.Where(t => Equals(t.target, target) && (!playingOnly || t.isPlaying)).ToList(); return l.Count > 0 ? l : null; }
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime) => TweenManager.Step(deltaTime, unscaledDeltaTime, UpdateType.Manual);
    }

    public class DOTweenSettingsHelper { public DOTweenSettingsHelper SetCapacity(int tweenersCapacity, int sequencesCapacity) => this; }

    /// <summary>The active tweens; stepped once per frame by EngineLoop.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> s_Active = new List<Tween>();
        static bool s_Hooked;
        internal static IEnumerable<Tween> All => s_Active.Where(t => t.active);
        internal static T Add<T>(T t) where T : Tween
        {
            // Normal, Late and Fixed tweens are all stepped from this one EngineLoop.Ticked
            // handler with Time.deltaTime. DOTween instead steps Late tweens in LateUpdate and
            // Fixed tweens in FixedUpdate. Only Manual tweens are kept apart here, for
            // ManualUpdate.
            if (!s_Hooked) { s_Hooked = true; EngineLoop.Ticked += () => Step(Time.deltaTime, Time.unscaledDeltaTime, UpdateType.Normal); }
            s_Active.Add(t);
            return t;
        }
        internal static void Remove(Tween t) => s_Active.Remove(t);
        internal static void Kill(Tween t)
        {
            if (!t.active) return;
            t.active = false; t.isPlaying = false;
            s_Active.Remove(t);
            try { t.onKill?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }
        internal static void Clear() { foreach (var t in s_Active) t.active = false; s_Active.Clear(); }
        internal static void Step(float dt, float unscaledDt, UpdateType type)
        {
            foreach (var t in s_Active.ToArray())
            {
                if (!t.active || (type == UpdateType.Manual) != (t.updateType == UpdateType.Manual)) continue;
                if (DOTween.useSafeMode && t.target is UnityEngine.Object o && !o) { Kill(t); continue; }
                try { t.Update(t.independentUpdate ? unscaledDt : dt); }
                catch (Exception e)
                {
                    if (!DOTween.useSafeMode) throw;
                    Debug.LogWarning("DOTween: a tween's callback or target failed, the tween is killed: " + e.Message);
                    Kill(t);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t) where T : Tween { if (t != null) t.autoKill = true; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; } return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) { t.easeType = ease; t.customEase = null; t.easeCurve = null; } return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { if (t != null) { t.easeType = ease; t.easeOvershootOrAmplitude = overshoot; } return t; }
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween { if (t != null) { t.easeType = ease; t.easeOvershootOrAmplitude = amplitude; t.easePeriod = period; } return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { if (t != null) { t.easeType = Ease.INTERNAL_Custom; t.easeCurve = animCurve; } return t; }
        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween { if (t != null) { t.easeType = Ease.INTERNAL_Custom; t.customEase = customEase; } return t; }
        /// <summary>
        /// No-op: tweens are never pooled in this stub, while DOTween reuses a recyclable tween
        /// after it is killed.
        /// </summary>
        public static T SetRecyclable<T>(this T t) where T : Tween => t;
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween => t;
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween { if (t != null) t.updateType = updateType; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween { if (t != null) { t.updateType = updateType; t.independentUpdate = isIndependentUpdate; } return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { if (t is Tweener tw) tw.isRelative = true; return t; }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { if (t is Tweener tw) tw.isRelative = isRelative; return t; }
        /// <summary>
        /// No-op: the duration stays a time, unlike DOTween, where a speed-based tween reads it as
        /// units per second.
        /// </summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween => t;
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween => t;
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPause = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onRewind = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s?.Add(t, s.End);
        public static Sequence Prepend(this Sequence s, Tween t) { if (s == null || t == null) return s; s.Shift(t.BaseDuration * Math.Max(1, t.loops) + t.delay); return s.Add(t, 0); }
        public static Sequence Join(this Sequence s, Tween t) => s?.Add(t, s.LastStart, true);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s?.Add(t, atPosition, true);
        public static Sequence AppendInterval(this Sequence s, float interval) { s?.Interval(interval); return s; }
        public static Sequence PrependInterval(this Sequence s, float interval) { s?.Shift(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s?.AddCallback(callback, s.End);
        public static Sequence PrependCallback(this Sequence s, TweenCallback callback) => s?.AddCallback(callback, 0);
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) => s?.AddCallback(callback, atPosition);

        public static T From<T>(this T t) where T : Tweener { if (t != null) t.isFrom = true; return t; }
        public static T From<T>(this T t, bool isRelative) where T : Tweener { if (t != null) { t.isFrom = true; t.isRelative = isRelative; } return t; }
        public static Tweener SetOptions(this TweenerCore<float, float, FloatOptions> t, bool snapping) { if (t != null) t.snapping = snapping; return t; }
        public static Tweener SetOptions(this TweenerCore<Vector3, Vector3, VectorOptions> t, bool snapping) { if (t != null) t.snapping = snapping; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t == null || !t.active) return; if (complete) t.Complete(); TweenManager.Kill(t); }
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.active && !t.isPlaying) { t.isPlaying = true; t.onPlay?.Invoke(); } return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.active && t.isPlaying) { t.isPlaying = false; t.onPause?.Invoke(); } return t; }
        public static void TogglePause(this Tween t) { if (t == null) return; if (t.isPlaying) t.Pause(); else t.Play(); }
        public static void PlayForward(this Tween t) { if (t == null) return; t.isBackwards = false; t.Play(); }
        public static void PlayBackwards(this Tween t) { if (t == null) return; t.isBackwards = true; t.isComplete = false; t.Play(); }
        public static void Complete(this Tween t) => Complete(t, false);
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t == null || !t.active || t.isComplete) return;
            if (t.loops < 0) { t.GotoTime(t.BaseDuration, false); return; }
            t.GotoTime(t.BaseDuration * t.loops, false);
            if (t.autoKill && t.sequenceParent == null) TweenManager.Kill(t);
        }
        public static void Goto(this Tween t, float to, bool andPlay = false) { if (t == null || !t.active) return; t.isComplete = false; t.GotoTime(to, false); t.isPlaying = andPlay; }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || !t.active) return;
            if (changeDelayTo >= 0) t.delay = changeDelayTo;
            t.elapsedDelay = includeDelay ? 0 : t.delay; t.isComplete = false; t.completedLoops = 0;
            t.GotoTime(0, false); t.isPlaying = true;
        }
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active) return;
            t.isComplete = false; t.completedLoops = 0; t.elapsedDelay = includeDelay ? 0 : t.delay;
            if (t.startupDone) t.GotoTime(0, false);
            t.isPlaying = false; t.onRewind?.Invoke();
        }
        /// <summary>
        /// Jumps back at once, like Rewind, unlike DOTween, which plays the tween backwards to its
        /// start.
        /// </summary>
        public static void SmoothRewind(this Tween t) => Rewind(t);
        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.isPlaying;
        public static bool IsComplete(this Tween t) => t != null && t.isComplete;
        public static bool IsBackwards(this Tween t) => t != null && t.isBackwards;
        public static bool IsInitialized(this Tween t) => t != null && t.startupDone;
        public static float Duration(this Tween t, bool includeLoops = true) => t == null ? 0 : includeLoops && t.loops > 0 ? t.BaseDuration * t.loops : t.loops < 0 && includeLoops ? float.PositiveInfinity : t.BaseDuration;
        public static float Elapsed(this Tween t, bool includeLoops = true) => t == null ? 0 : includeLoops ? t.position : t.position - t.completedLoops * t.BaseDuration;
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true) { var d = t.Duration(includeLoops); return d <= 0 ? 1 : t.Elapsed(includeLoops) / d; }
        public static int CompletedLoops(this Tween t) => t?.completedLoops ?? 0;
        public static int Loops(this Tween t) => t?.loops ?? 0;
        public static float Delay(this Tween t) => t?.delay ?? 0;
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => t;
        public static CustomYieldInstruction WaitForKill(this Tween t) => new WaitWhile(() => t.active);
    }

    public static class ShortcutExtensions
    {
        static T On<T>(T t, object target) where T : Tween { t.target = target; return t; }
        /// <summary>
        /// The move shortcuts ignore snapping, so values are never rounded, unlike DOTween, which
        /// snaps them to whole numbers when the flag is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => On(DOTween.To(() => target.position, x => target.position = x, endValue, duration), target);
        /// <summary>
        /// The end keeps the y and z read at call time, and the setter writes the whole position.
        /// Any y or z changes made by others during the tween are therefore overwritten, while
        /// DOTween's DOMoveX and DOMoveY change only their one axis.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) => On(DOTween.To(() => target.position, x => target.position = x, new Vector3(endValue, target.position.y, target.position.z), duration), target);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) => On(DOTween.To(() => target.position, x => target.position = x, new Vector3(target.position.x, endValue, target.position.z), duration), target);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) => On(DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration), target);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var lp = target.localPosition;
            return On(DOTween.To(() => target.localPosition, x => { var p = target.localPosition; p.x = x.x; target.localPosition = p; }, new Vector3(endValue, lp.y, lp.z), duration), target);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var lp = target.localPosition;
            return On(DOTween.To(() => target.localPosition, x => { var p = target.localPosition; p.y = x.y; target.localPosition = p; }, new Vector3(lp.x, endValue, lp.z), duration), target);
        }
        /// <summary>
        /// mode is ignored and the rotation is always slerped by the shortest path, so
        /// FastBeyond360 and the axis-add modes behave like Fast here, unlike DOTween.
        /// </summary>
        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => On(DOTween.To(() => target.rotation, x => target.rotation = x, Quaternion.Euler(endValue), duration), target);
        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => On(DOTween.To(() => target.localRotation, x => target.localRotation = x, Quaternion.Euler(endValue), duration), target);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) => On(DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration), target);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) => DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        /// <summary>
        /// elasticity is ignored here, unlike DOTween, where it sets how far the punch swings back
        /// past the start. The wave is a sine of vibrato half-cycles fading linearly to zero.
        /// Example: vibrato 10 at x = 0.05 gives sin(0.5π) × 0.95 = 0.95 of the punch.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var start = target.localScale;
            var v = 0f;
            var tw = DOTween.To(() => v, x =>
            {
                v = x;
                var wave = Mathf.Sin(x * Mathf.PI * Math.Max(1, vibrato)) * (1f - x);
                target.localScale = start + punch * wave;
            }, 1f, duration).SetEase(Ease.Linear);
            tw.onComplete += () => target.localScale = start;
            return On(tw, target);
        }
        /// <summary>
        /// elasticity and snapping are ignored in the same way as in DOPunchScale.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            var start = target.localPosition; var v = 0f;
            var tw = DOTween.To(() => v, x => { v = x; target.localPosition = start + punch * (Mathf.Sin(x * Mathf.PI * Math.Max(1, vibrato)) * (1f - x)); }, 1f, duration).SetEase(Ease.Linear);
            tw.onComplete += () => target.localPosition = start;
            return On(tw, target);
        }
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration) => On(DOTween.To(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, float duration) => On(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, string property, float duration) => On(DOTween.ToAlpha(() => target.GetColor(property), x => target.SetColor(property, x), endValue, duration), target);
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration) => On(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        public T2 startValue, endValue, changeValue;
        public TPlugOptions plugOptions;
        internal bool snapping;
        internal float duration;
        readonly Func<T2, T2, float, T1> m_Lerp;
        readonly Func<T2, T2, T2> m_Add;
        readonly Func<T1, T2> m_Convert;
        public override float BaseDuration => duration;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T2, T2, float, T1> lerp, Func<T2, T2, T2> add, Func<T1, T2> convert = null)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = Math.Max(0, duration); m_Lerp = lerp; m_Add = add;
            m_Convert = convert ?? (v => (T2)(object)v);
        }
        internal override void Startup()
        {
            var cur = m_Convert(getter());
            if (isRelative) endValue = m_Add(cur, endValue);
            if (isFrom) { startValue = endValue; endValue = cur; setter(m_Lerp(startValue, endValue, 0)); }
            else startValue = cur;
        }
        internal override void Apply(float p, bool backwardsLoop)
        {
            var e = duration <= 0 ? 1f : Eased(Math.Min(p, duration), duration);
            var v = m_Lerp(startValue, endValue, e);
            // Only float values are rounded, so snapping set through the Vector3 SetOptions
            // overload has no effect, unlike DOTween, which rounds each component.
            if (snapping && v is float f) v = (T1)(object)(float)Math.Round(f);
            setter(v);
        }
        public override Tweener ChangeEndValue(object newEndValue, float newDuration = -1, bool snapStartValue = false)
        {
            endValue = (T2)newEndValue;
            if (newDuration > 0) duration = newDuration;
            if (snapStartValue || !startupDone) { startupDone = true; startValue = m_Convert(getter()); }
            position = 0; isComplete = false;
            return this;
        }
        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            startValue = (T2)newStartValue; startupDone = true;
            if (newDuration > 0) duration = newDuration;
            position = 0; isComplete = false;
            return this;
        }
        public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1)
        {
            startValue = (T2)newStartValue; endValue = (T2)newEndValue; startupDone = true;
            if (newDuration > 0) duration = newDuration;
            position = 0; isComplete = false;
            return this;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { void Reset(); }
    public struct FloatOptions : IPlugOptions { public bool snapping; public void Reset() => snapping = false; }
    public struct VectorOptions : IPlugOptions { public bool snapping; public void Reset() => snapping = false; }
    public struct ColorOptions : IPlugOptions { public bool alphaOnly; public void Reset() => alphaOnly = false; }
    public struct NoOptions : IPlugOptions { public void Reset() { } }
    public struct QuaternionOptions : IPlugOptions { public RotateMode rotateMode; public void Reset() => rotateMode = RotateMode.Fast; }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        const float PiOver2 = (float)(Math.PI * 0.5), TwoPi = (float)(Math.PI * 2);

        /// <summary>Eased 0..1 value for a time within a duration (Penner's equations).</summary>
        public static float Evaluate(Ease easeType, EaseFunction customEase, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (duration <= 0) return 1;
            float t = Math.Max(0, Math.Min(time, duration)) / duration, s = overshootOrAmplitude;
            switch (easeType)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * PiOver2);
                case Ease.OutSine: return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { var u = t - 1; return u * u * u + 1; }
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { var u = t - 1; return 1 - u * u * u * u; }
                case Ease.InOutQuart: { if (t < 0.5f) return 8 * t * t * t * t; var u = t - 1; return 1 - 8 * u * u * u * u; }
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { var u = t - 1; return 1 + u * u * u * u * u; }
                case Ease.InOutQuint: { if (t < 0.5f) return 16 * t * t * t * t * t; var u = t - 1; return 1 + 16 * u * u * u * u * u; }
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t == 0 || t == 1) return t;
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: { var u = t - 1; return (float)Math.Sqrt(1 - u * u); }
                case Ease.InOutCirc: return t < 0.5f ? 0.5f * (1 - (float)Math.Sqrt(1 - 4 * t * t)) : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
                case Ease.InElastic: case Ease.OutElastic: case Ease.InOutElastic:
                    {
                        if (t == 0 || t == 1) return t;
                        var p = period == 0 ? 0.3f : period; var a = Math.Max(1f, s);
                        var sh = p / TwoPi * (float)Math.Asin(1 / a);
                        if (easeType == Ease.InElastic) { var u = t - 1; return -(a * (float)Math.Pow(2, 10 * u) * (float)Math.Sin((u - sh) * TwoPi / p)); }
                        if (easeType == Ease.OutElastic) return a * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - sh) * TwoPi / p) + 1;
                        var v = t * 2 - 1;
                        return v < 0 ? -0.5f * a * (float)Math.Pow(2, 10 * v) * (float)Math.Sin((v - sh) * TwoPi / p) : a * (float)Math.Pow(2, -10 * v) * (float)Math.Sin((v - sh) * TwoPi / p) * 0.5f + 1;
                    }
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: { var u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                case Ease.InOutBack:
                    {
                        var s2 = s * 1.525f; var v = t * 2;
                        if (v < 1) return 0.5f * (v * v * ((s2 + 1) * v - s2));
                        v -= 2; return 0.5f * (v * v * ((s2 + 1) * v + s2) + 2);
                    }
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) * 0.5f : Bounce(2 * t - 1) * 0.5f + 0.5f;
                case Ease.Flash: case Ease.InFlash: case Ease.OutFlash: case Ease.InOutFlash:
                    {
                        // the flashing itself is visual only; the value follows the ease's in/out shape
                        return easeType == Ease.InFlash ? t * t : easeType == Ease.OutFlash ? 1 - (1 - t) * (1 - t) : easeType == Ease.InOutFlash ? (t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t)) : t;
                    }
                case Ease.INTERNAL_Zero: return 1;
                case Ease.INTERNAL_Custom: return customEase != null ? customEase(time, duration, overshootOrAmplitude, period) : t;
                default: return -t * (t - 2);
            }
        }

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
        }
    }
}
