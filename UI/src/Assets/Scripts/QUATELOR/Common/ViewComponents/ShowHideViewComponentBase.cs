/*
 * Runs a group of show/hide animation widgets as one and tells the view when the whole group has
 * finished. Each activation or deactivation first finishes whatever is playing, then sets a
 * counter to the widget count and a state, and starts every widget with AnimationFinished as its
 * callback. The last callback moves the state on and notifies the view, and after hiding it also
 * calls OnHideFinished for subclasses.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using UnityEngine;

namespace Assets.Scripts.QUATELOR.Common.ViewComponents
{
    public abstract class ShowHideViewComponentBase<TView> : ViewComponentBase<TView>
        where TView : IShowHideViewComponentMaster
    {
        [SerializeField] private BaseShowHideAnimationWidget[] _animationWidgets;

        private int _playingAnimationWidgetsCount;
        private State _currentState;

        protected override void OnActivated(bool immediately)
        {
            // The counter and state are set only after this flush, so any completion it reports
            // counts against the previous run.
            foreach (var animationWidget in _animationWidgets)
            {
                animationWidget.FinishAnimation(true);
            }

            View.OnShowStarting();

            _playingAnimationWidgetsCount = _animationWidgets.Length;
            _currentState = State.Showing;

            // With immediately set, each widget is finished right after it starts, so the
            // callbacks can arrive within this loop.
            foreach (var animationWidget in _animationWidgets)
            {
                animationWidget.Show(AnimationFinished);

                if (immediately)
                {
                    animationWidget.FinishAnimation(true);
                }
            }
        }

        protected override void OnDeactivated(bool immediately)
        {
            foreach (var animationWidget in _animationWidgets)
            {
                animationWidget.FinishAnimation(false);
            }

            _playingAnimationWidgetsCount = _animationWidgets.Length;
            _currentState = State.Hiding;

            foreach (var animationWidget in _animationWidgets)
            {
                animationWidget.Hide(AnimationFinished);

                if (immediately)
                {
                    animationWidget.FinishAnimation(true);
                }
            }
        }

        private void AnimationFinished()
        {
            _playingAnimationWidgetsCount--;

            // With an empty widget array this method is never reached, so the view gets neither
            // finished call.
            if (_playingAnimationWidgetsCount != 0)
            {
                return;
            }

            if (_currentState == State.Showing)
            {
                _currentState = State.Shown;
                View.OnShowFinished();
            }
            else if (_currentState == State.Hiding)
            {
                _currentState = State.Hidden;
                View.OnHideFinished();

                OnHideFinished();
            }
        }

        protected virtual void OnHideFinished()
        {
        }

        private enum State
        {
            Default,
            Showing,
            Shown,
            Hiding,
            Hidden
        }
    }
}
