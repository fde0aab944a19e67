/*
 * Base for effects that appear at a start point and travel to a target. They run as one DOTween
 * sequence of four phases (show, hold, move, hide) supplied by subclasses, with an event after
 * each phase. Play stores the time multiplier and target, hides the object through Presetup,
 * places it at the start with unit scale, builds and starts a fresh sequence, and only then
 * activates the object. Child IMoveParticleFX components are subscribed to the phase events when
 * the particle systems are first gathered.
 */
using DG.Tweening;
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.Particles;
using System;
using UnityEngine;

namespace QUATELOR.Widgets
{
    public abstract class BaseMoveAnimationFX : MonoBehaviour
    {
        public event Action<BaseMoveAnimationFX> OnAnimationStarted;
        public event Action<BaseMoveAnimationFX> OnShowAnimationFinished;
        public event Action<BaseMoveAnimationFX> OnHoldAnimationFinished;
        public event Action<BaseMoveAnimationFX> OnMoveAnimationFinished;
        public event Action<BaseMoveAnimationFX> OnAllAnimationFinished;

        /// <summary>
        /// Null when Play is given a point rather than a transform. TargetPosition is copied at
        /// Play time in both cases.
        /// </summary>
        protected Transform Target;
        /// <summary>
        /// Scales every phase time: a DefaultMoveAnimationTime of 0.5 with a multiplier of 2 gives
        /// a MoveAnimationTime of 1.0.
        /// </summary>
        protected float _animationTimeMultiplier = 1f;
        protected Vector3 TargetPosition = Vector3.zero;

        /// <summary>
        /// Index-aligned with _particleSystems; entries whose material lacks _TintColor stay 0.
        /// </summary>
        private float[] _defaultParticleSystemsAlphas;

        private AnimatedAlpha _widgetAnimatedAlpha;

        private ParticleSystem[] _particleSystems;

        /// <summary>
        /// Cached after the first successful lookup. Without an AnimatedAlpha, each read searches
        /// again and SetTransparency does nothing.
        /// </summary>
        protected AnimatedAlpha WidgetAnimatedAlpha
        {
            get
            {
                if (_widgetAnimatedAlpha == null)
                {
                    _widgetAnimatedAlpha = GetComponent<AnimatedAlpha>();
                }

                return _widgetAnimatedAlpha;
            }
        }

        protected ParticleSystem[] ParticleSystems
        {
            get
            {
                InitializeParticleSystems();
                return _particleSystems;
            }
        }

        /// <summary>
        /// A new sequence is built on every read. Phases whose subclass returns null are skipped,
        /// but their event still fires. The 0.01 s gaps between phases make the shortest possible
        /// run about 0.03 s.
        /// </summary>
        private Sequence AnimationSequence
        {
            get
            {
                Sequence sequence = DOTween.Sequence()
                    .SetAutoKill(true)
                    .AppendCallback(() => { if (OnAnimationStarted != null) OnAnimationStarted(this); });

                // The subclass phase getters run here, during Play, after Target, TargetPosition
                // and the multiplier are set, so they can use those values.
                var part = ShowAnimationSequence;
                if (part != null) sequence.Append(part);

                sequence
                    .AppendCallback(() => { if (OnShowAnimationFinished != null) OnShowAnimationFinished(this); })
                    .AppendInterval(0.01f);

                part = HoldAnimationSequence;
                if (part != null) sequence.Append(part);

                sequence
                    .AppendCallback(() => { if (OnHoldAnimationFinished != null) OnHoldAnimationFinished(this); })
                    .AppendInterval(0.01f);

                part = MoveAnimationSequence;
                if (part != null) sequence.Append(part);

                sequence
                    .AppendCallback(() => { if (OnMoveAnimationFinished != null) OnMoveAnimationFinished(this); })
                    .AppendInterval(0.01f);

                part = HideAnimationSequence;
                if (part != null) sequence.Append(part);

                sequence.AppendCallback(() => { if (OnAllAnimationFinished != null) OnAllAnimationFinished(this); });

                return sequence;
            }
        }

        protected abstract Sequence ShowAnimationSequence { get; }
        protected abstract Sequence HoldAnimationSequence { get; }
        protected abstract Sequence MoveAnimationSequence { get; }
        protected abstract Sequence HideAnimationSequence { get; }

        /// <summary>
        /// All defaults are 0 s, so a phase that is not overridden has zero length whatever the
        /// multiplier is.
        /// </summary>
        protected virtual float DefaultShowAnimationTime
        {
            get { return 0; }
        }

        protected virtual float DefaultHoldAnimationTime
        {
            get { return 0; }
        }

        protected virtual float DefaultMoveAnimationTime
        {
            get { return 0; }
        }

        protected virtual float DefaultHideAnimationTime
        {
            get { return 0; }
        }

        protected virtual float FinalSize
        {
            get { return 0; }
        }

        protected float ShowAnimationTime { get { return DefaultShowAnimationTime * _animationTimeMultiplier; } }
        protected float HoldAnimationTime { get { return DefaultHoldAnimationTime * _animationTimeMultiplier; } }
        protected float MoveAnimationTime { get { return DefaultMoveAnimationTime * _animationTimeMultiplier; } }
        protected float HideAnimationTime { get { return DefaultHideAnimationTime * _animationTimeMultiplier; } }

        /// <summary>
        /// Also gathers lazily through ParticleSystems, so whichever comes first does the work and
        /// later calls return at once.
        /// </summary>
        private void Start()
        {
            InitializeParticleSystems();
        }

        /// <summary>
        /// Only the start transform's current position is used, so the effect does not follow it
        /// afterwards.
        /// </summary>
        public virtual void Play(Transform startPosition, Transform endPosition, float animationTimeMultiplier = 1.0f)
        {
            Play(startPosition.position, endPosition, animationTimeMultiplier);
        }

        public virtual void Play(Vector3 startPosition, Transform endPosition, float animationTimeMultiplier = 1.0f)
        {
            _animationTimeMultiplier = animationTimeMultiplier;
            Target = endPosition;
            TargetPosition = endPosition.position;
            // Presetup deactivates the object and zeroes its alpha before it is moved, so it never
            // shows at its previous place. The object is activated only after the sequence has
            // started.
            Presetup();
            transform.position = startPosition;
            transform.localScale = Vector3.one;
            AnimationSequence.Play();
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Target is cleared here, so subclasses must rely on TargetPosition for this overload.
        /// </summary>
        public virtual void Play(Vector3 startPosition, Vector3 endPosition, float animationTimeMultiplier = 1.0f)
        {
            _animationTimeMultiplier = animationTimeMultiplier;
            Target = null;
            TargetPosition = endPosition;
            Presetup();
            transform.position = startPosition;
            transform.localScale = Vector3.one;
            AnimationSequence.Play();
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Overrides should keep this deactivation and zero alpha, or call the base method, or the
        /// object may show before its show phase.
        /// </summary>
        protected virtual void Presetup()
        {
            gameObject.SetActive(false);
            SetTransparency(0);
        }

        protected void SetTransparency(float alpha)
        {
            if (WidgetAnimatedAlpha != null)
            {
                WidgetAnimatedAlpha.Alpha = alpha;
            }
        }

        private void InitializeParticleSystems()
        {
            if (_particleSystems != null)
            {
                return;
            }

            _particleSystems = GetComponentsInChildren<ParticleSystem>(true);

            _defaultParticleSystemsAlphas = new float[_particleSystems.Length];
            for (int i = 0; i < _particleSystems.Length; i++)
            {
                // Renderer.material gives each renderer its own material copy, so reading it here
                // does not touch the shared asset.
                if (_particleSystems[i].GetComponent<Renderer>().material.HasProperty("_TintColor"))
                {
                    _defaultParticleSystemsAlphas[i] = _particleSystems[i].GetComponent<Renderer>().material.GetColor("_TintColor").a;
                }
            }

            // Listeners on inactive children are included. Each handler is removed before it is
            // added so that it stays subscribed only once. Each child's method is tied to the
            // start of its phase: OnShow at the start, OnHold after show, OnMove after hold,
            // OnHide after move and OnFinish at the end.
            foreach (var moveEffect in GetComponentsInChildren<IMoveParticleFX>(true))
            {
                OnAnimationStarted -= moveEffect.OnShow;
                OnAnimationStarted += moveEffect.OnShow;
                OnShowAnimationFinished -= moveEffect.OnHold;
                OnShowAnimationFinished += moveEffect.OnHold;
                OnHoldAnimationFinished -= moveEffect.OnMove;
                OnHoldAnimationFinished += moveEffect.OnMove;
                OnMoveAnimationFinished -= moveEffect.OnHide;
                OnMoveAnimationFinished += moveEffect.OnHide;
                OnAllAnimationFinished -= moveEffect.OnFinish;
                OnAllAnimationFinished += moveEffect.OnFinish;
            }
        }
    }
}
