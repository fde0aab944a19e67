/*
 * Drives a blurred background behind sub-screens through four states: Hidden, Showing, Shown and
 * Hiding. Show applies a tint, marks the widget Showing and starts the blur controller's show
 * animation. The controller's finish callbacks then move the state to Shown or Hidden. Tapping the
 * faded area goes back, but only once the blur is fully shown and the current screen is a visible
 * sub-screen other than the nickname change screen.
 */
using Core.ErrorHandling;
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NStandalones
{
    public class BlurBGStandaloneWidget : BaseStandaloneWidget
    {
        /// <summary>
        /// The static constructor assigns the static Name when the type is first used.
        /// </summary>
        static BlurBGStandaloneWidget() { Name = "SubWindowBGStandaloneWidget";}

        [SerializeField] private Color _defaultTint = Color.white;
        [SerializeField] private UIEventTrigger _fadeBtn;
        [SerializeField] private CommonFakeBlurViewController _fakeBlurController;

        private enum State { Hidden, Showing, Shown, Hiding }

        private State _state = State.Hidden;

        /// <summary>
        /// True while either the show or the hide animation is running.
        /// </summary>
        public bool IsPlaying => _state == State.Hiding || _state == State.Showing;
        
        public override void Show(StandaloneWidgetParams widgetParams)
        {
            // Repeated Show calls during showing or once shown are ignored, so the tint and
            // handlers are not applied again.
            if (_state == State.Showing || _state == State.Shown)
            {
                return;
            }

            if (_state == State.Hiding)
            {
                // A show that interrupts hiding first calls the controller's Hide with true, the
                // same argument Hide passes for a repeated hide.
                _fakeBlurController.Hide(true);
            }

            Setup(widgetParams);
            _state = State.Showing;

            _fadeBtn.onClick.AddIfNotPresent(OnFadeBtnPressed);

            // Each handler is removed before it is added, which keeps exactly one subscription
            // however many times Show runs.
            _fakeBlurController.OnShowAnimationFinished -= ShowAnimationFinished;
            _fakeBlurController.OnShowAnimationFinished += ShowAnimationFinished;
            _fakeBlurController.OnHideAnimationFinished -= HandleHideAnimationFinished; 
            _fakeBlurController.OnHideAnimationFinished += HandleHideAnimationFinished;
            _fakeBlurController.Show();
        }

        public override void Hide()
        {
            // True is passed only when a hide is already under way. The state becomes Hiding in
            // every case, even from Hidden.
            _fakeBlurController.Hide(_state == State.Hiding);
            _state = State.Hiding;
        }

        void OnFadeBtnPressed()
        {
            // Taps during either animation, or while hidden, do nothing.
            if (_state != State.Shown)
            {
                return;
            }

            var screen = QUATELORSystem.Instance.CurrentScreen;

            if (screen == null)
            {
                return;
            }

            if (screen.ScreenType == ScreenType.NicknameChange)
            {
                return;
            }
            
            if (screen.State == QUATELORScreen.ScreenState.Hiding || screen.State == QUATELORScreen.ScreenState.Hidden)
            {
                return;
            }

            // Only sub-screens are closed by a tap; any other screen type stays.
            if (!(screen is QUATELORSubScreen))
            {
                return;
            }

            try
            {
                QUATELORSystem.Instance.Back();
            }
            catch (System.Exception e)
            {
                // Exceptions from Back are reported through GameError.Silent and swallowed rather
                // than rethrown.
                GameError.Silent(GameErrorType.Excp, "Fade Btn NRE", e.ToString());
            }
        }

        void Setup(StandaloneWidgetParams widgetParams)
        {
            // Params of any other type, or none at all, fall back to _defaultTint.
            var @params = widgetParams as BlurBgStandaloneWidgetParams;

            _fakeBlurController.SetBackgroundTint(@params != null ? @params.Tint : _defaultTint);
        }

        void ShowAnimationFinished()
        {
            _state = State.Shown;
        }

        void HandleHideAnimationFinished()
        {
            _state = State.Hidden;
        }
    }
}
