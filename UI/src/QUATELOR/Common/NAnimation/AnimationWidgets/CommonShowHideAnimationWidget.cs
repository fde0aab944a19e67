/*
 * Show/hide master that combines a fade with a slide. Showing puts the object at rest position
 * plus ShowStartOffset with alpha 0, then tweens it to the rest position at alpha 1. Hiding tweens
 * from wherever the object is to rest position plus HideFinishOffset at alpha 0. The rest position
 * is the one saved by SaveStartPosition, or else the current local position when the animation
 * starts.
 */
using DG.Tweening;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
	[RequireComponent(typeof(WidgetAlphaAnimationWidget))]
	[RequireComponent(typeof(PositionAnimationWidget))]
	public class CommonShowHideAnimationWidget : BaseShowHideAnimationWidget
	{
	    private PositionAnimationWidget _positionAnimationWidget;
	    private WidgetAlphaAnimationWidget _alphaAnimationWidget;
	
	    private PositionAnimationWidget PositionAnimationWidget
	    {
	        get { return _positionAnimationWidget ?? (_positionAnimationWidget = GetComponent<PositionAnimationWidget>()); }
	    }
	
	    private WidgetAlphaAnimationWidget AlphaAnimationWidget
	    {
	        get { return _alphaAnimationWidget ?? (_alphaAnimationWidget = GetComponent<WidgetAlphaAnimationWidget>()); }
	    }
	
	    public Vector3 ShowStartOffset = new Vector3(0,100,0);
	    public Ease ShowAlphaAnimationEase = Ease.InQuad;    
	
	    public Vector3 HideFinishOffset = new Vector3(0,-100,0);
	    public Ease HideAlphaAnimationEase = Ease.OutQuad;
	    
	    private bool _hasStartPosition;
	    private Vector3 _startPosition;
	
	    /// <summary>
	    /// Without forced, only the first call records a position; forced overwrites it. Call it
	    /// while the object is at its rest position.
	    /// </summary>
	    public void SaveStartPosition(bool forced)
	    {
	        if(!forced && _hasStartPosition)
	            return;
	        
	        _hasStartPosition = true;
	        _startPosition = transform.localPosition;
	    }
	    
	    protected override void OnShowAnimationStarting(float delay)
	    {
	        var t = transform;
	        // Example: with no saved position, a hide leaves the object at rest + (0,-100,0). A
	        // following show takes that as rest and ends 100 units below the original place.
	        var restPosition = _hasStartPosition ? _startPosition : t.localPosition;
	        
	        var fromPosition = restPosition + ShowStartOffset;
	        var toPosition = restPosition;
	
	        // The jump happens at start time, so the object sits at the offset position during any
	        // ShowStartDelay.
	        t.localPosition = fromPosition;
	
	        AlphaAnimationWidget.SetTo(0);
	
	        Animate(1, toPosition, delay);
	    }
	
	    protected override void OnHideAnimationStarting(float delay)
	    {
	        var t = transform;
	        var restPosition = _hasStartPosition ? _startPosition : t.localPosition;	        
	        var toPosition = restPosition + HideFinishOffset;
	        Animate(0, toPosition, delay);
	    }
	
	    private void Animate(float endAlpha, Vector3 endPosition, float delay)
	    {
	        AlphaAnimationWidget.AnimateTo(endAlpha, delay);
	        PositionAnimationWidget.AnimateToLocal(endPosition, delay);
	    }
	
	    /// <summary>
	    /// Jumps both fade and slide to their targets and fires their completion actions.
	    /// </summary>
	    protected override void FinishAnimation()
	    {
	        AlphaAnimationWidget.FinishAnimation(true);
	        PositionAnimationWidget.FinishAnimation(true);
	    }
	
	    protected override void SetupSlaveWidgetsForShow()
	    {
	        // The base call gives every slave ShowTime and ShowEase. Only the alpha widget's ease
	        // is then replaced, so the slide keeps ShowEase and the fade uses
	        // ShowAlphaAnimationEase.
	        base.SetupSlaveWidgetsForShow();
	        AlphaAnimationWidget.Setup(ShowTime, ShowAlphaAnimationEase);
	    }
	
	    protected override void SetupSlaveWidgetsForHide()
	    {
	        // The same for hide: the slide keeps HideEase and the fade uses
	        // HideAlphaAnimationEase.
	        base.SetupSlaveWidgetsForHide();
	        AlphaAnimationWidget.Setup(HideTime, HideAlphaAnimationEase);
	    }
	}
}
