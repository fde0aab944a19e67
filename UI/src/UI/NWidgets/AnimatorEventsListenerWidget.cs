/*
 * Relays four animator state controller callbacks (show, hide, shown and hidden) to four public
 * EventTriggers that other objects can subscribe to. Each callback publishes only its own trigger.
 * The triggers are created with the component, so subscribers can attach before any callback
 * arrives.
 */
using QUATELOR.Common.NAnimation.AnimationStateControllers;
using UnityEngine;

namespace UI.NWidgets
{
    /// <summary>
    /// Provides BaseAnimator event state handling
    /// </summary>
    public class AnimatorEventsListenerWidget : MonoBehaviour, IAnimatorStateControllerShowListener, IAnimatorStateControllerHideListener,
                                                IAnimatorStateControllerShownListener, IAnimatorStateControllerHiddenListener
    {
        #region Public properties

        public EventTrigger OnStateShowEntered = new EventTrigger();
        public EventTrigger OnStateHideEntered = new EventTrigger();
        public EventTrigger OnStateShownEntered = new EventTrigger();
        public EventTrigger OnStateHiddenEntered = new EventTrigger();

        #endregion

        #region Public methods

        public void OnStateShow()
        {
            OnStateShowEntered.Publish();
        }

        public void OnStateHide()
        {
            OnStateHideEntered.Publish();
        }

        public void OnStateShown()
        {
            OnStateShownEntered.Publish();
        }

        public void OnStateHidden()
        {
            OnStateHiddenEntered.Publish();
        }

        #endregion
    }
}
