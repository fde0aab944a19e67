/*
 * Runs show and hide across the ISlaveAnimationWidgets on the same object. Show or Hide records
 * the direction and completion handler and sets up the slaves' time and ease. The animation itself
 * starts in LateUpdate once _framesTillStart runs out, and subclasses then start their slaves with
 * ShowStartDelay or HideStartDelay. LateUpdate keeps IsPlaying true while any slave plays, and its
 * drop to false fires OnComplete and the handler. Disabling finishes the subclass's animations and
 * returns to Idle.
 */
using System;
using System.Linq;
using DG.Tweening;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.AnimationWidgets
{
	public abstract class BaseShowHideAnimationWidget : MonoBehaviour, IMasterAnimationWidget
	{
	    public enum CompleteState
	    {
	        Shown,
	        Hidden
	    }
	
	    public float ShowTime = 0.5f;
	    public int WaitForFrames = 0;
	    public float ShowStartDelay = 0;
	    public Ease ShowEase = Ease.OutQuint;
	
	    public float HideTime = 0.4f;
	    public float HideStartDelay = 0;
	    public Ease HideEase = Ease.OutQuint;
	
	    protected enum Status
	    {
	        Idle,
	        Showing,
	        Hiding
	    }
	
	    private Status _status = Status.Idle;
	
	    private ISlaveAnimationWidget[] _slaveAnimationWidgets;
	
	    protected ISlaveAnimationWidget[] SlaveAnimationWidgets
	    {
	        // Looked up once and cached, so slave widgets added later are not included.
	        get { return _slaveAnimationWidgets ?? (_slaveAnimationWidgets = GetComponents<ISlaveAnimationWidget>()); }
	    }
	
	    public event Action<CompleteState> OnComplete;
	
	    private Action OnCompleteHandler;
	
	    /// <summary>
	    /// -1 means no start is pending; 0 means the start happens in the next LateUpdate.
	    /// </summary>
	    private int _framesTillStart = -1;
	    private bool _isFirstTime = true;
	    private bool _isPlaying;
	
	    private bool IsPlaying
	    {
	        get
	        {
	            return _isPlaying;
	        }
	        set
	        {
	            // Completion fires only on a change from playing to stopped, and reports Shown or
	            // Hidden from _status at that moment.
	            if (_isPlaying == value)
	                return;
	
	            // Stored before completion fires, so a handler that chains a Show or Hide starts it.
	            _isPlaying = value;
	
	            if (!value)
	            {
	                OnComplete.SafeInvoke(_status == Status.Showing ? CompleteState.Shown : CompleteState.Hidden);
	                OnCompleteHandler.SafeInvoke();
	            }
	        }
	    }
	
	    public void Show(Action onCompleteHandler = null)
	    {
	        // A repeat Show while showing is ignored and keeps the first handler. Show during a
	        // Hide switches direction, and since IsPlaying is already true the Hide's handler
	        // never runs.
	        if (_status == Status.Showing)
	            return;
	
	        IsPlaying = true;
	        OnCompleteHandler = onCompleteHandler;
	
	        _status = Status.Showing;
	
	        // Example: WaitForFrames 2 on the first show sets 2; LateUpdate counts down 1, 0, -1
	        // and starts on the third call. Later shows start in the first LateUpdate.
	        _framesTillStart = _isFirstTime ? WaitForFrames : 0;
	        _isFirstTime = false;
	
	        SetupSlaveWidgetsForShow();
	
	        OnShow();
	    }
	
	    protected virtual void OnShow()
	    {
	    }
	
	    public void Hide(Action onCompleteHandler = null)
	    {
	        if (_status == Status.Hiding)
	            return;
	
	        IsPlaying = true;
	        OnCompleteHandler = onCompleteHandler;
	
	        _status = Status.Hiding;
	
	        _framesTillStart = 0;
	
	        SetupSlaveWidgetsForHide();
	
	        OnHide();
	    }
	
	    public void FinishAnimation(bool fastForwardToLastFrame)
	    {
	        // The first call moves a pending start on by one frame, starting it if due. The slaves
	        // are then finished, and the second call lets IsPlaying drop and fire completion once
	        // nothing is pending and no slave plays.
	        LateUpdate();
	
	        foreach (ISlaveAnimationWidget slaveAnimationWidget in SlaveAnimationWidgets)
	        {
	            slaveAnimationWidget.FinishAnimation(fastForwardToLastFrame);
	        }
	
	        LateUpdate();
	    }
	
	    protected virtual void SetupSlaveWidgetsForShow()
	    {
	        foreach (ISlaveAnimationWidget slaveAnimationWidget in SlaveAnimationWidgets)
	        {
	            slaveAnimationWidget.Setup(ShowTime, ShowEase);
	        }
	    }
	
	    protected virtual void SetupSlaveWidgetsForHide()
	    {
	        foreach (ISlaveAnimationWidget slaveAnimationWidget in SlaveAnimationWidgets)
	        {
	            slaveAnimationWidget.Setup(HideTime, HideEase);
	        }
	    }
	
	    protected virtual void OnHide()
	    {
	    }
	
	    private void LateUpdate()
	    {
	        if (!IsPlaying)
	            return;
	
	        // Runs before the countdown, so completion cannot fire on the frame the animation
	        // starts. The field is read directly; Show or Hide has already filled it through
	        // SlaveAnimationWidgets before IsPlaying can be true.
	        IsPlaying = _framesTillStart >= 0 || _slaveAnimationWidgets.Any(q => q.IsPlaying);
	
	        if (_framesTillStart < 0)
	            return;
	
	        _framesTillStart--;
	
	        if (_framesTillStart >= 0)
	            return;
	
	        StartAnimation();
	    }
	
	    private void StartAnimation()
	    {
	        OnAnimationStarting();
	
	        // Only one delay applies, chosen by direction and passed on to the subclass hook.
	        float delay = _status == Status.Showing ? ShowStartDelay : HideStartDelay;
	
	        switch (_status)
	        {
	            case Status.Showing:
	                OnShowAnimationStarting(delay);
	                break;
	            case Status.Hiding:
	                OnHideAnimationStarting(delay);
	                break;
	            default:
	                // Reached only when status is Idle. The error is logged silently and
	                // OnAnimationStarted is skipped.
	                Core.ErrorHandling.GameError.Silent(Core.ErrorHandling.GameErrorType.Unknown,
	                    "Error! Somehow entered animation state while status is idle!");
	                return;
	        }
	
	        OnAnimationStarted();
	    }
	
	    protected virtual void OnAnimationStarting()
	    {
	    }
	
	    protected virtual void OnShowAnimationStarting(float delay)
	    {
	    }
	
	    protected virtual void OnHideAnimationStarting(float delay)
	    {
	    }
	
	    protected virtual void OnAnimationStarted()
	    {
	    }
	
	    /// <summary>
	    /// Called only on disable; subclasses fast-forward their own slave widgets here.
	    /// </summary>
	    protected virtual void FinishAnimation()
	    {
	    }
	
	    private void OnDisable()
	    {
	        // Order matters: _status is still Showing or Hiding when IsPlaying drops, so
	        // OnComplete reports the right state, and the handler runs before it is cleared. If
	        // nothing was playing, nothing fires.
	        FinishAnimation();
	        _framesTillStart = -1;
	        IsPlaying = false;
	        _status = Status.Idle;
	        OnCompleteHandler = null;
	    }
	}
}
