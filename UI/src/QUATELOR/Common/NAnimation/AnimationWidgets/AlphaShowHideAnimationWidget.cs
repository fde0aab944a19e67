/*
 * Show/hide master that fades the WidgetAlphaAnimationWidget on the same object. Showing snaps
 * alpha to 0 and fades to 1, and hiding fades from the current alpha to 0. The base class decides
 * when each fade starts; this class picks the target, ease and duration.
 */
using DG.Tweening;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
	[RequireComponent(typeof(WidgetAlphaAnimationWidget))]
	public class AlphaShowHideAnimationWidget : BaseShowHideAnimationWidget
	{
	    private WidgetAlphaAnimationWidget _alphaAnimationWidget;
	
	    private WidgetAlphaAnimationWidget AlphaAnimationWidget
	    {
	        get { return _alphaAnimationWidget ?? (_alphaAnimationWidget = GetComponent<WidgetAlphaAnimationWidget>()); }
	    }
	
	    public Ease ShowAlphaAnimationEase = Ease.InQuad;
	    public Ease HideAlphaAnimationEase = Ease.OutQuad;
	
	    protected override void OnShowAnimationStarting(float delay)
	    {
	        // The show fade always starts from 0, even if the previous hide was cut short.
	        AlphaAnimationWidget.SetTo(0);
	        Animate(1, delay);
	    }
	
	    protected override void OnHideAnimationStarting(float delay)
	    {
	        Animate(0, delay);
	    }
	
	    private void Animate(float endAlpha, float delay)
	    {
	        AlphaAnimationWidget.AnimateTo(endAlpha, delay);
	    }
	
	    /// <summary>
	    /// Jumps the fade to its target and fires the alpha widget's completion action.
	    /// </summary>
	    protected override void FinishAnimation()
	    {
	        AlphaAnimationWidget.FinishAnimation(true);
	    }
	
	    protected override void SetupSlaveWidgetsForShow()
	    {
	        // The base call gives every slave ShowTime and ShowEase, this alpha widget included.
	        // The call below then replaces its ease with ShowAlphaAnimationEase and clears its
	        // callbacks.
	        base.SetupSlaveWidgetsForShow();
	        AlphaAnimationWidget.Setup(ShowTime, ShowAlphaAnimationEase);
	    }
	
	    protected override void SetupSlaveWidgetsForHide()
	    {
	        base.SetupSlaveWidgetsForHide();
	        // Same as for show: the alpha widget ends up with HideTime and HideAlphaAnimationEase
	        // instead of HideEase.
	        AlphaAnimationWidget.Setup(HideTime, HideAlphaAnimationEase);
	    }
	}
}
