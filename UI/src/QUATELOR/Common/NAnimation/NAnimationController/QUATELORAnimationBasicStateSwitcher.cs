using System;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.NAnimationController
{
    /// <summary>
    /// Switches the <see cref="QUATELORAnimationController"/> on its object between named states. A switch plays the
    /// transition clip between the two states (e.g. Show between Hidden and Shown) when the controller has one, then
    /// stops on the target state; an instant switch, or one without a transition clip, jumps straight there. Either way
    /// OnTransitionFinished reports the state reached. The object starts in StartStateName.
    /// </summary>
    [RequireComponent(typeof(QUATELORAnimationController))]
    public class QUATELORAnimationBasicStateSwitcher : MonoBehaviour
    {
        public string StartStateName;

        public event Action<string> OnTransitionFinished;

        private QUATELORAnimationController _controller;
        private string _targetState;

        private QUATELORAnimationController Controller => _controller != null ? _controller : (_controller = GetComponent<QUATELORAnimationController>());

        public string CurrentTarget => _targetState;

        public void SwitchStateTo(string state, bool instant = false)
        {
            Controller.OnStateFinish -= OnControllerStateFinished;
            _targetState = state;

            var transition = Controller.GetTransitionName(state);
            if (instant || transition == state || !Controller.HasState(transition))
            {
                Finish();
                return;
            }

            Controller.OnStateFinish += OnControllerStateFinished;
            Controller.GoToAndPlay(transition);
        }

        private void Start()
        {
            if (!string.IsNullOrEmpty(StartStateName) && _targetState == null && Controller.HasState(StartStateName))
            {
                Controller.GoToAndStop(StartStateName);
            }
        }

        private void OnControllerStateFinished(string tag)
        {
            Controller.OnStateFinish -= OnControllerStateFinished;
            Finish();
        }

        private void Finish()
        {
            if (Controller.HasState(_targetState))
            {
                Controller.GoToAndStop(_targetState);
            }

            OnTransitionFinished?.Invoke(_targetState);
        }

        private void OnDestroy()
        {
            if (_controller != null)
            {
                _controller.OnStateFinish -= OnControllerStateFinished;
            }
        }
    }
}
