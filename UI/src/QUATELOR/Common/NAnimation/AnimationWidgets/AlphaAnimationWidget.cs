/*
 * Abstract alpha tween on BaseAnimationWidget. Subclasses supply the Alpha property, and each
 * frame this class lerps it from the alpha read at AnimateTo time to the target by the eased
 * coefficient.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
	public abstract class AlphaAnimationWidget : BaseAnimationWidget
	{
	    private float _startAlpha;
	    private float _targetAlpha;
	
	    protected abstract float Alpha { get; set; }
	
	    public void SetTo(float newAlpha)
	    {
	        _targetAlpha = newAlpha;
	        // Stops a running tween without fast-forwarding and fires its completion action, then
	        // jumps straight to the target.
	        FinishAnimation(false);
	
	        Alpha = _targetAlpha;
	    }
	
	    public void AnimateTo(float newAlpha, float delay = 0)
	    {
	        _targetAlpha = newAlpha;
	        _startAlpha = Alpha;
	        AnimationStarted(delay);
	    }
	
	    protected override void AnimationReversed()
	    {
	        // Tweens back to the recorded start alpha. AnimateTo then overwrites the start with
	        // the current alpha.
	        AnimateTo(_startAlpha, Delay);
	    }
	
	    protected override void UpdateTween(float tweenCoefficent)
	    {
	        // Mathf.Lerp clamps the coefficient to 0..1, so an overshooting ease holds at the
	        // target.
	        Alpha = Mathf.Lerp(_startAlpha, _targetAlpha, tweenCoefficent);
	    }
	}
}
