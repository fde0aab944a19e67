// Stand-in for the rest of UnityEngine that the project calls: animation (Animator, Animation, AnimationCurve ...), audio,
// particles, colliders and Physics, Android JNI classes, GUIUtility, Gizmos, JsonUtility, CrashReport, Ping, Profiler, Social.
// Plain state that callers set; nothing plays, renders or collides except simple ray tests on colliders' bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int length => keys.Length;
        public Keyframe this[int i] => keys[i];
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        /// <summary>
        /// A key whose time matches an existing key is added as a second key here, unlike Unity,
        /// which leaves the curve unchanged and returns -1.
        /// </summary>
        public int AddKey(Keyframe k) { var l = keys.ToList(); l.Add(k); keys = l.OrderBy(x => x.time).ToArray(); return Array.IndexOf(keys, k); }
        public void RemoveKey(int i) { var l = keys.ToList(); l.RemoveAt(i); keys = l.ToArray(); }
        public int MoveKey(int i, Keyframe k) { RemoveKey(i); return AddKey(k); }
        /// <summary>
        /// Times before the first key or after the last always clamp to the end values here,
        /// because preWrapMode and postWrapMode are never read; Unity loops or ping-pongs a curve
        /// whose wrap modes ask for it.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            var last = keys[keys.Length - 1];
            if (t >= last.time) return last.value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                Keyframe a = keys[i], b = keys[i + 1];
                if (t > b.time) continue;
                float dt = b.time - a.time, s = dt > 0 ? (t - a.time) / dt : 0;
                float s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return last.value;
        }
        public static AnimationCurve Linear(float ts, float vs, float te, float ve) { var d = te - ts == 0 ? 0 : (ve - vs) / (te - ts); return new AnimationCurve(new Keyframe(ts, vs, 0, d), new Keyframe(te, ve, d, 0)); }
        public static AnimationCurve EaseInOut(float ts, float vs, float te, float ve) => new AnimationCurve(new Keyframe(ts, vs), new Keyframe(te, ve));
        public static AnimationCurve Constant(float ts, float te, float v) => new AnimationCurve(new Keyframe(ts, v), new Keyframe(te, v));
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public float time { get; set; }
        public AnimatorStateInfo animatorStateInfo { get; set; }
        public AnimatorClipInfo animatorClipInfo { get; set; }
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length { get; set; } = 1;
        public float frameRate { get; set; } = 60;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool isLooping => wrapMode == WrapMode.Loop;
        public AnimationEvent[] events { get => m_Events.ToArray(); set { m_Events.Clear(); m_Events.AddRange(value); } }
        public void AddEvent(AnimationEvent e) => m_Events.Add(e);
        /// <summary>
        /// Both methods do nothing here, so sampling a clip never moves the object and curves set
        /// on a clip are never stored, unlike Unity.
        /// </summary>
        public void SampleAnimation(GameObject go, float time) { }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Hash; internal float m_Time, m_Length, m_Speed;
        public int fullPathHash => m_Hash;
        public int shortNameHash => m_Hash;
        public int nameHash => m_Hash;
        public int tagHash => 0;
        public float normalizedTime => m_Length > 0 ? m_Time / m_Length : 1;
        public float length => m_Length;
        public float speed => m_Speed;
        public float speedMultiplier => 1;
        public bool IsName(string name) => Animator.StringToHash(name) == m_Hash || Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == m_Hash;
        public bool IsTag(string tag) => false;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash => Animator.StringToHash(name);
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }

    /// <summary>Holds parameters and the current state name; a played state "runs" for one second of game time.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        readonly Dictionary<int, string> m_Names = new Dictionary<int, string>();
        int[] m_State = new int[4];
        float[] m_Start = new float[4];
        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public float playbackTime { get; set; }
        public bool isInitialized => true;
        public bool hasBoundPlayables => false;
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public int layerCount => 1;
        public Avatar avatar { get; set; }
        public AnimatorControllerParameter[] parameters => m_Params.Select(p => new AnimatorControllerParameter
        {
            name = m_Names.TryGetValue(p.Key, out var n) ? n : p.Key.ToString(),
            type = p.Value is bool ? AnimatorControllerParameterType.Bool : p.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Float
        }).ToArray();
        public int parameterCount => m_Params.Count;

        /// <summary>
        /// The hash here is a plain multiply-by-31 sum over the characters, so its numbers differ
        /// from Unity's for the same name; only hashes made by this method match the stored states
        /// and parameters.
        /// </summary>
        public static int StringToHash(string name) { unchecked { int h = 17; foreach (var ch in name ?? "") h = h * 31 + ch; return h; } }
        int H(string n) { var h = StringToHash(n); m_Names[h] = n; return h; }
        T Get<T>(int h) => m_Params.TryGetValue(h, out var v) && v is T t ? t : default;

        public void SetBool(string n, bool v) => m_Params[H(n)] = v;
        public void SetBool(int h, bool v) => m_Params[h] = v;
        public bool GetBool(string n) => Get<bool>(H(n));
        public bool GetBool(int h) => Get<bool>(h);
        public void SetFloat(string n, float v) => m_Params[H(n)] = v;
        public void SetFloat(int h, float v) => m_Params[h] = v;
        /// <summary>
        /// dampTime and deltaTime are ignored, so the value is set at once here; Unity moves the
        /// parameter toward it over time.
        /// </summary>
        public void SetFloat(string n, float v, float dampTime, float deltaTime) => m_Params[H(n)] = v;
        public float GetFloat(string n) => Get<float>(H(n));
        public float GetFloat(int h) => Get<float>(h);
        public void SetInteger(string n, int v) => m_Params[H(n)] = v;
        public void SetInteger(int h, int v) => m_Params[h] = v;
        public int GetInteger(string n) => Get<int>(H(n));
        public int GetInteger(int h) => Get<int>(h);
        /// <summary>
        /// A trigger stays true here until ResetTrigger is called, since no transition ever
        /// consumes it as one does in Unity.
        /// </summary>
        public void SetTrigger(string n) => m_Params[H(n)] = true;
        public void SetTrigger(int h) => m_Params[h] = true;
        public void ResetTrigger(string n) => m_Params[H(n)] = false;
        public void ResetTrigger(int h) => m_Params[h] = false;

        public void Play(string state) => Play(state, -1, float.NegativeInfinity);
        public void Play(string state, int layer) => Play(state, layer, float.NegativeInfinity);
        public void Play(string state, int layer, float normalizedTime) => Play(H(state), layer, normalizedTime);
        /// <summary>
        /// Every state runs for a fixed one second here, and normalizedTime is subtracted from the
        /// start time as seconds. For example, Play(h, 0, 0.25f) at Time.time 10 stores a start of
        /// 9.75, so normalizedTime reads 0.25 until Time.time advances.
        /// </summary>
        public void Play(int hash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var l = Math.Max(0, layer);
            m_State[l] = hash;
            m_Start[l] = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime);
        }
        public void PlayInFixedTime(string state, int layer = -1, float fixedTime = float.NegativeInfinity) => Play(state, layer, fixedTime);
        /// <summary>
        /// The duration is ignored, so the state switches at once with no blend, unlike Unity.
        /// </summary>
        public void CrossFade(string state, float duration) => Play(state);
        public void CrossFade(string state, float duration, int layer) => Play(state, layer);
        public void CrossFade(string state, float duration, int layer, float normalizedTime) => Play(state, layer, normalizedTime);
        public void CrossFade(int hash, float duration, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(hash, layer, normalizedTime);
        public void CrossFadeInFixedTime(string state, float duration, int layer = -1, float fixedTime = 0) => Play(state, layer);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { m_Hash = m_State[Math.Max(0, layer)], m_Time = Time.time - m_Start[Math.Max(0, layer)], m_Length = 1, m_Speed = speed };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) => default;
        // an active animator plays the controller's first clip; with no controller (its art is not here) a blank clip, one
        // second, no events; an inactive one plays none
        AnimationClip m_BlankClip;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) => !isActiveAndEnabled ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo
        {
            clip = runtimeAnimatorController?.animationClips.FirstOrDefault() ?? (m_BlankClip ??= new AnimationClip { name = name }),
            weight = 1
        } };
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layer) => new AnimatorClipInfo[0];
        public bool IsInTransition(int layer) => false;
        /// <summary>
        /// This returns true for any hash, even one with no state, unlike Unity.
        /// </summary>
        public bool HasState(int layer, int hash) => true;
        public int GetLayerIndex(string name) => 0;
        public string GetLayerName(int index) => "Base Layer";
        public float GetLayerWeight(int index) => 1;
        public void SetLayerWeight(int index, float w) { }
        public void Rebind() { m_State = new int[4]; }
        public void Update(float deltaTime) { }
        public void StopPlayback() { }
        public void StartPlayback() { }
        public T GetBehaviour<T>() where T : StateMachineBehaviour => null;
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => new T[0];
    }

    public class Avatar : Object { public bool isValid => true; public bool isHuman => false; }

    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float time { get; set; }
        public float normalizedTime { get => clip != null && clip.length > 0 ? time / clip.length : 0; set => time = value * (clip?.length ?? 1); }
        public float speed { get; set; } = 1;
        public float weight { get; set; } = 1;
        public float length => clip?.length ?? 0;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
    }

    /// <summary>Legacy Animation: keeps its clips and which one plays; a clip "plays" for its length in game time.</summary>
    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        AnimationState m_Playing; float m_PlayStart;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public AnimationState this[string name] => State(name);
        AnimationState State(string name)
        {
            var s = m_States.FirstOrDefault(x => x.name == name);
            if (s == null && clip != null && clip.name == name) { s = new AnimationState { name = name, clip = clip }; m_States.Add(s); }
            return s;
        }
        public System.Collections.IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();
        public bool isPlaying => m_Playing != null && (m_Playing.wrapMode == WrapMode.Loop || m_Playing.clip?.wrapMode == WrapMode.Loop || Time.time - m_PlayStart < m_Playing.length / Math.Max(0.0001f, Math.Abs(m_Playing.speed)));
        public bool IsPlaying(string name) => isPlaying && m_Playing.name == name;
        public bool Play() => clip != null && Play(clip.name);
        /// <summary>
        /// The PlayMode is ignored here. Blend and Sample further down do nothing.
        /// </summary>
        public bool Play(PlayMode mode) => Play();
        public bool Play(string name) { var s = State(name); if (s == null) return false; m_Playing = s; m_PlayStart = Time.time; s.enabled = true; return true; }
        public bool Play(string name, PlayMode mode) => Play(name);
        public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(name);
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing?.name == name) m_Playing = null; }
        public void Rewind() { m_PlayStart = Time.time; }
        public void Rewind(string name) => Rewind();
        public void Sample() { }
        public int GetClipCount() => m_States.Count;
        public AnimationClip GetClip(string name) => State(name)?.clip;
        public void AddClip(AnimationClip c, string name) { RemoveClip(name); m_States.Add(new AnimationState { name = name, clip = c }); }
        public void AddClip(AnimationClip c, string name, int first, int last) => AddClip(c, name);
        public void RemoveClip(string name) => m_States.RemoveAll(s => s.name == name);
        public void RemoveClip(AnimationClip c) => m_States.RemoveAll(s => s.clip == c);
        public void Blend(string name, float targetWeight = 1, float fadeLength = 0.3f) { }
    }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers }

    // ---- audio
    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
        public bool LoadAudioData() => true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
    }
    public class AudioSource : Behaviour
    {
        float m_PlayStart = -1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float time { get; set; }
        /// <summary>
        /// This uses unscaled time and ignores pitch and time, so a clip counts as playing for its
        /// length from Play. A clip that is null counts as playing until Stop.
        /// </summary>
        public bool isPlaying => m_PlayStart >= 0 && (loop || clip == null || Time.unscaledTime - m_PlayStart < clip.length);
        public void Play() { m_PlayStart = Time.unscaledTime; }
        /// <summary>
        /// The delay is ignored, so these overloads start at once. PlayOneShot and PlayClipAtPoint
        /// play nothing and leave isPlaying unchanged.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { m_PlayStart = -1; }
        /// <summary>
        /// Pause clears the start like Stop, and UnPause restarts from the beginning, unlike Unity,
        /// which resumes where playback paused.
        /// </summary>
        public void Pause() { m_PlayStart = -1; }
        public void UnPause() => Play();
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float volume) { }
    }
    // ---- particles
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }

    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
        public void SetKeys(GradientColorKey[] c, GradientAlphaKey[] a) { colorKeys = c; alphaKeys = a; }
        /// <summary>
        /// alphaKeys are never read, so the color returned keeps the key colors' own alpha here,
        /// unlike Unity, which applies the alpha keys.
        /// </summary>
        public Color Evaluate(float t)
        {
            Color c = colorKeys.Length > 0 ? colorKeys[0].color : Color.white;
            for (int i = 0; i + 1 < colorKeys.Length; i++) if (t >= colorKeys[i].time && t <= colorKeys[i + 1].time) { var d = colorKeys[i + 1].time - colorKeys[i].time; c = Color.Lerp(colorKeys[i].color, colorKeys[i + 1].color, d > 0 ? (t - colorKeys[i].time) / d : 0); }
            return c;
        }
    }
    public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color c, float t) { color = c; time = t; } }
    public struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float a, float t) { alpha = a; time = t; } }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing, m_Paused; int m_Count;
        readonly MainModule m_Main = new MainModule(); readonly EmissionModule m_Emission = new EmissionModule();

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curve { get; set; }
            public MinMaxCurve(float constant) : this() { this.constant = constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; constant = max; }
            public float Evaluate(float time) => mode == ParticleSystemCurveMode.Constant ? constant : (constantMin + constantMax) / 2;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Gradient gradient { get; set; }
            public MinMaxGradient(Color c) : this() { color = colorMin = colorMax = c; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; color = max; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
        public class MainModule
        {
            public float duration { get; set; } = 5;
            public bool loop { get; set; } = true;
            public bool prewarm { get; set; }
            public MinMaxCurve startDelay { get; set; }
            public MinMaxCurve startLifetime { get; set; } = 5;
            public MinMaxCurve startSpeed { get; set; } = 5;
            public MinMaxCurve startSize { get; set; } = 1;
            public MinMaxCurve startRotation { get; set; }
            public MinMaxGradient startColor { get; set; } = Color.white;
            public float startSizeMultiplier { get; set; } = 1;
            public float startSpeedMultiplier { get; set; } = 1;
            public float startLifetimeMultiplier { get; set; } = 1;
            public float simulationSpeed { get; set; } = 1;
            public bool playOnAwake { get; set; } = true;
            public int maxParticles { get; set; } = 1000;
            public ParticleSystemSimulationSpace simulationSpace { get; set; }
            public ParticleSystemScalingMode scalingMode { get; set; }
            public MinMaxCurve gravityModifier { get; set; }
            public bool useUnscaledTime { get; set; }
        }
        public class EmissionModule
        {
            public bool enabled { get; set; } = true;
            public MinMaxCurve rateOverTime { get; set; } = 10;
            public float rateOverTimeMultiplier { get; set; } = 1;
            public MinMaxCurve rateOverDistance { get; set; }
            public int burstCount { get; set; }
        }
        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
            public float rotation { get; set; }
            public bool applyShapeToPosition { get; set; }
        }

        public class ShapeModule
        {
            public bool enabled { get; set; } = true;
            public float radius { get; set; } = 1;
            public float angle { get; set; } = 25;
            public float arc { get; set; } = 360;
            public Vector3 scale { get; set; } = Vector3.one;
            public Vector3 position { get; set; }
            public Vector3 rotation { get; set; }
        }
        readonly ShapeModule m_Shape = new ShapeModule();
        public ShapeModule shape => m_Shape;
        public MainModule main => m_Main;
        public EmissionModule emission => m_Emission;
        public bool isPlaying => m_Playing && !m_Paused;
        public bool isPaused => m_Paused;
        public bool isStopped => !m_Playing;
        public bool isEmitting => m_Playing;
        public int particleCount => m_Count;
        public float time { get; set; }
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;
        [Obsolete] public float startSize { get => m_Main.startSize.constant; set => m_Main.startSize = value; }
        [Obsolete] public Color startColor { get => m_Main.startColor.color; set => m_Main.startColor = value; }
        [Obsolete] public float startLifetime { get => m_Main.startLifetime.constant; set => m_Main.startLifetime = value; }
        [Obsolete] public float startSpeed { get => m_Main.startSpeed.constant; set => m_Main.startSpeed = value; }
        [Obsolete] public float emissionRate { get => m_Emission.rateOverTime.constant; set => m_Emission.rateOverTime = value; }
        [Obsolete] public bool loop { get => m_Main.loop; set => m_Main.loop = value; }
        [Obsolete] public float playbackSpeed { get => m_Main.simulationSpeed; set => m_Main.simulationSpeed = value; }
        [Obsolete] public float duration => m_Main.duration;
        [Obsolete] public bool enableEmission { get => m_Emission.enabled; set => m_Emission.enabled = value; }

        IEnumerable<ParticleSystem> Self(bool withChildren) => withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Self(withChildren)) { p.m_Playing = true; p.m_Paused = false; } }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting) { foreach (var p in Self(withChildren)) { p.m_Playing = false; if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) p.m_Count = 0; } }
        public void Pause(bool withChildren = true) { foreach (var p in Self(withChildren)) p.m_Paused = true; }
        public void Clear(bool withChildren = true) { foreach (var p in Self(withChildren)) p.m_Count = 0; }
        /// <summary>
        /// Simulate does nothing, and GetParticles always returns 0 with the array left untouched.
        /// particleCount changes only through Emit, SetParticles and the clearing calls, unlike
        /// Unity, where particles age and die.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true) { }
        public bool IsAlive(bool withChildren = true) => Self(withChildren).Any(p => p.m_Playing || p.m_Count > 0);
        public void Emit(int count) => m_Count += count;
        public void Emit(EmitParams emitParams, int count) => m_Count += count;
        public int GetParticles(Particle[] particles) => 0;
        public void SetParticles(Particle[] particles, int size) { m_Count = size; }
        public struct Particle { public Vector3 position { get; set; } public Vector3 velocity { get; set; } public float remainingLifetime { get; set; } public float startLifetime { get; set; } public Color32 startColor { get; set; } public float startSize { get; set; } }
    }

    public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh, None }
    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
        public float lengthScale { get; set; } = 2;
        public float maxParticleSize { get; set; } = 0.5f;
        public float sortingFudge { get; set; }
    }

    // ---- physics
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public Vector3 ClosestPoint(Vector3 p) => bounds.ClosestPoint(p);
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (!enabled || !gameObject.activeInHierarchy || !bounds.IntersectRay(ray, out var d) || d > maxDistance) return false;
            // The normal is always the reversed ray direction here, not the face that was hit as
            // in Unity.
            hit = new RaycastHit { m_Collider = this, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
            return true;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++) b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return b;
            }
        }
    }
    public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } public bool convex { get; set; } }
    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Collider collider => m_Collider;
        public Transform transform => m_Collider?.transform;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord => Vector2.zero;
        public int triangleIndex => -1;
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1, IgnoreRaycastLayer = 4;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers { get; set; } = true;
        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray, maxDistance, DefaultRaycastLayers);
        /// <summary>
        /// The QueryTriggerInteraction argument and queriesHitTriggers are ignored, so trigger
        /// colliders are always hit. The results come back sorted nearest first, whereas Unity
        /// gives no order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out var h, maxDistance)) hits.Add(h);
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(ray, maxDistance, layerMask).Length > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }
    // ---- platform helpers
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }
        protected string ClassName { get; }
        public void Call(string methodName, params object[] args) { }
        /// <summary>
        /// Every call here does nothing and returns the type's default value, with no Java object
        /// behind it.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public T Get<T>(string fieldName) => default;
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) => default;
        public void SetStatic<T>(string fieldName, T val) { }
        public IntPtr GetRawObject() => IntPtr.Zero;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Fields whose type derives from Object are left out of the JSON here, while Unity writes
        /// them as instance IDs.
        /// </summary>
        static readonly Newtonsoft.Json.JsonSerializerSettings s_Settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(), ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore
        };
        class FieldsResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type t)
                => Object.SerializedFields(t).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<System.Reflection.MemberInfo>().ToList();
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo m, Newtonsoft.Json.MemberSerialization ms)
            { var p = base.CreateProperty(m, ms); p.Readable = p.Writable = true; return p; }
        }
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : Newtonsoft.Json.JsonConvert.SerializeObject(obj, prettyPrint ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None, s_Settings);
        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json, s_Settings);
        public static object FromJson(string json, Type type) => Newtonsoft.Json.JsonConvert.DeserializeObject(json, type, s_Settings);
        public static void FromJsonOverwrite(string json, object target) => Newtonsoft.Json.JsonConvert.PopulateObject(json, target, s_Settings);
    }

    public sealed class CrashReport
    {
        static readonly List<CrashReport> s_Reports = new List<CrashReport>();
        public readonly DateTime time = DateTime.Now;
        public readonly string text = "";
        public static CrashReport[] reports => s_Reports.ToArray();
        public static CrashReport lastReport => s_Reports.LastOrDefault();
        public static void RemoveAll() => s_Reports.Clear();
        public void Remove() => s_Reports.Remove(this);
    }

    /// <summary>ICMP ping stand-in: answers once with a measured round trip through System.Net.NetworkInformation.</summary>
    public sealed class Ping
    {
        volatile bool m_Done; int m_Time = -1;
        public Ping(string address)
        {
            ip = address;
            System.Threading.Tasks.Task.Run(() =>
            {
                try { using (var p = new System.Net.NetworkInformation.Ping()) { var r = p.Send(address, 2000); if (r.Status == System.Net.NetworkInformation.IPStatus.Success) m_Time = (int)r.RoundtripTime; } }
                catch (Exception) { }
                m_Done = true;
            });
        }
        public bool isDone => m_Done;
        public int time => m_Time;
        public string ip { get; }
        public void DestroyPing() { }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static bool enabled { get; set; }
        public static void BeginSample(string name) { }
        public static void BeginSample(string name, Object targetObject) { }
        public static void EndSample() { }
        /// <summary>
        /// All four memory figures return the same managed-heap total here, unlike Unity, which
        /// reports each one separately.
        /// </summary>
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
        public static long GetTotalReservedMemoryLong() => GC.GetTotalMemory(false);
        public static long GetMonoUsedSizeLong() => GC.GetTotalMemory(false);
        public static long GetMonoHeapSizeLong() => GC.GetTotalMemory(false);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    /// <summary>A local user that is never signed in (no platform on the host).</summary>
    public class LocalUser : ILocalUser
    {
        public string userName => "";
        public string id => "";
        public bool isFriend => false;
        public UserState state => UserState.Offline;
        public Texture2D image => null;
        public void Authenticate(Action<bool> callback) => Authenticate((ok, error) => callback?.Invoke(ok));
        /// <summary>
        /// Sign-in always fails here with the message "no social platform", and LoadFriends always
        /// reports false.
        /// </summary>
        public void Authenticate(Action<bool, string> callback) { Debug.Log("[Social] sign-in: refused (no social platform signs anyone in)"); callback?.Invoke(false, "no social platform"); }
        public void LoadFriends(Action<bool> callback) => callback?.Invoke(false);
        public IUserProfile[] friends => new IUserProfile[0];
        public bool authenticated => false;
        public bool underage => false;
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static SocialPlatforms.ISocialPlatform s_Active;
        public static SocialPlatforms.ISocialPlatform Active { get => s_Active; set => s_Active = value; }
        public static SocialPlatforms.ILocalUser localUser => s_Active?.localUser ?? s_Local;
        static readonly SocialPlatforms.ILocalUser s_Local = new SocialPlatforms.LocalUser();
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception { public AssertionException(string message, string userMessage) : base(message + " " + userMessage) { } }
    public static class Assert
    {
        public static bool raiseExceptions = false;
        static void Fail(string m) { if (raiseExceptions) throw new AssertionException("Assertion failed.", m); Debug.LogAssertion("Assertion failed. " + m); }
        public static void IsTrue(bool c, string message = null) { if (!c) Fail(message); }
        public static void IsFalse(bool c, string message = null) { if (c) Fail(message); }
        public static void IsNull(object o, string message = null) { if (o != null && !(o is Object u && !u)) Fail(message); }
        public static void IsNotNull(object o, string message = null) { if (o == null || o is Object u && !u) Fail(message); }
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!Equals(expected, actual)) Fail(message); }
        public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (Equals(expected, actual)) Fail(message); }
    }
}
