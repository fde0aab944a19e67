/*
 * Base for single-value tweens that run in the component's own Update. AnimationStarted begins a
 * run; Update first counts down the delay, then advances elapsed time. It evaluates the DOTween
 * ease through EaseManager and hands the coefficient to the subclass's UpdateTween. When elapsed
 * time reaches ValueAnimationTime the value is forced to coefficient 1 and the completion action
 * fires. Setup sets duration and ease and replaces both callbacks, so call it before starting a
 * run.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
	public abstract class BaseAnimationWidget : MonoBehaviour, ISlaveAnimationWidget
	{
	    public float ValueAnimationTime = 0.65f;
	    public Ease ValueAnimationEase = Ease.OutQuart;
	
	    private float _valueAnimationTimePassed;
	    private float _delay;
	
	    private Action _onComplete;
	    private Action _onDelayComplete;
	
	    public bool IsPlaying
	    {
	        get;
	        private set;
	    }
	
	    protected float Delay { get { return _delay; } }
	
	    protected abstract void AnimationReversed();
	
	    public void Setup(float time, Ease ease, Action onComplete = null, Action onDelayComplete = null)
	    {
	        ValueAnimationTime = time;
	        ValueAnimationEase = ease;
	        SetActions(onComplete, onDelayComplete);
	    }
	
	    /// <summary>
	    /// Unset arguments default to null, so calling this clears any callback that is not passed.
	    /// </summary>
	    public void SetActions(Action onComplete = null, Action onDelayComplete = null)
	    {
	        _onComplete = onComplete;
	        _onDelayComplete = onDelayComplete;
	    }
	
	    /// <summary>
	    /// Does nothing when idle, so one run fires its completion action once. With
	    /// fastForwardToLastFrame false the value stays where the last frame left it.
	    /// </summary>
	    public void FinishAnimation(bool fastForwardToLastFrame)
	    {
	        if (!IsPlaying)
	            return;
	
	        if (fastForwardToLastFrame)
	        {
	            UpdateTween(1);
	        }
	
	        IsPlaying = false;
	        _onComplete.SafeInvoke();
	    }
	
	    /// <summary>
	    /// The instant path jumps to coefficient 0 and stops. The other path starts a new tween
	    /// back to the start value through the subclass and keeps playing. In both paths the
	    /// completion action fires now, not when the reverse tween ends.
	    /// </summary>
	    public void ReverseAnimation(bool instantly)
	    {
	        if (!IsPlaying)
	            return;
	
	        if (instantly)
	        {
	            UpdateTween(0);
	            IsPlaying = false;
	        }
	        else
	        {
	            AnimationReversed();
	        }
	
	        _onComplete.SafeInvoke();
	    }
	
	    protected void AnimationStarted(float delay)
	    {
	        // A run still playing is ended first, firing its completion action with its value left
	        // where it was.
	        FinishAnimation(false);
	
	        _delay = delay;
	        _valueAnimationTimePassed = 0;
	        IsPlaying = true;
	    }
	
	    private void Update()
	    {
	        if (!IsPlaying)
	            return;
	
	        if (_delay > 0)
	        {
	            _delay -= Time.deltaTime;
	
	            // Example: a 0.1 s delay at 60 fps reaches 0 or below after 6 frames of about
	            // 0.0167 s and fires the delay callback. Tweening starts the next frame, and the
	            // overshoot is not carried over.
	            if (_delay <= 0)
	            {
	                _onDelayComplete.SafeInvoke();
	            }
	        }
	        else
	        {
	            _valueAnimationTimePassed += Time.deltaTime;
	            bool isTimeEnded = _valueAnimationTimePassed >= ValueAnimationTime;
	
	            // On the frame elapsed time reaches the duration the ease is not evaluated;
	            // FinishAnimation(true) writes coefficient 1 exactly.
	            if (isTimeEnded)
	            {
	                FinishAnimation(true);
	                return;
	            }
	
	            float tweenCoefficent = EvaluateTween();
	
	            UpdateTween(tweenCoefficent);
	        }
	    }
	
	    private float EvaluateTween()
	    {
	        // Example: OutQuart halfway through gives 1 - 0.5^4 = 0.9375.
	        var tweenCoefficent = EaseManager.Evaluate(ValueAnimationEase, null, _valueAnimationTimePassed,
	            ValueAnimationTime, 0, 0);
	
	        return tweenCoefficent;
	    }
	
	    protected abstract void UpdateTween(float tweenCoefficent);
	
	    private void OnDisable()
	    {
	        // Disabling jumps a running tween to its target and fires completion, so no value is
	        // left half-tweened.
	        FinishAnimation(true);
	    }
	}
}
