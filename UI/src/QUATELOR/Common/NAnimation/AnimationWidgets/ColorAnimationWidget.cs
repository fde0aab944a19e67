/*
 * Tweens the color of the UIWidget on the same object. It uses BaseAnimationWidget's timing and
 * Color.Lerp between the color read at AnimateTo time and the target. SetTo stops a running tween
 * without fast-forwarding and jumps straight to the color.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
	public class ColorAnimationWidget : BaseAnimationWidget
	{
	    private UIWidget _widget;
	    private Color _startColor;
	    private Color _targetColor;
	
	    private UIWidget Widget
	    {
	        get
	        {
	            return _widget ?? (_widget = GetComponent<UIWidget>());
	        }
	    }
	
	    protected Color Color
	    {
	        get { return Widget.color; }
	        set
	        {
	            Widget.color = value;
	        }
	    }
	
	    public void SetTo(Color newColor)
	    {
	        _targetColor = newColor;
	        FinishAnimation(false);
	        // Written after the stop, so the color does not keep the frame where the tween
	        // stopped.
	        Color = _targetColor;
	    }
	
	    public void AnimateTo(Color newColor, float delay = 0)
	    {
	        _targetColor = newColor;
	        _startColor = Color;
	        AnimationStarted(delay);
	    }
	
	    protected override void AnimationReversed()
	    {
	        // Tweens back to the recorded start color with the same delay; AnimateTo then resets
	        // the start to the current color.
	        AnimateTo(_startColor, Delay);
	    }
	
	    protected override void UpdateTween(float tweenCoefficent)
	    {
	        // Color.Lerp clamps the coefficient to 0..1, so an overshooting ease holds at the
	        // target color.
	        Color = Color.Lerp(_startColor, _targetColor, tweenCoefficent);
	    }
	}
}
