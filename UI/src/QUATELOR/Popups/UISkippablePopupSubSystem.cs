/*
 * Adds a skip button to popup subsystems. The first click after a Show calls OnSkipToLastFrame and
 * the second calls HideImmediately; later clicks do nothing until the next Show resets the
 * counter.
 */
namespace QUATELOR.Popups
{
    using Core.Utilities.Extensions;
    using UnityEngine;

    public abstract class UISkippablePopupSubSystem<TPopupParams> : UIPopupSubSystem<TPopupParams> where TPopupParams : PopupParamsBase
    {
        [SerializeField] private UIButton _skipButton;

        protected int TimesClicked { get; private set; }

        public override void Show(PopupParamsBase popupParams, int popupCount)
        {
            TimesClicked = 0;
            base.Show(popupParams, popupCount);
        }

        public void EnableSkipButton(bool enable)
        {
            _skipButton.gameObject.SetActive(enable);
        }

        protected virtual void OnSkipToLastFrame()
        {
        }

        protected virtual void HandleSkipClicked()
        {
            this.TimesClicked++;

            // Example: clicks 1 and 2 act, and from click 3 on only the counter rises.
            if (this.TimesClicked > 2)
            {
                return;
            }

            if (this.TimesClicked == 1)
            {
                this.OnSkipToLastFrame();
            }
            else
            {
                this.HideImmediately();
            }
        }

        /// <summary>
        /// The handler is attached only while enabled; AddIfNotPresent keeps repeated enables from
        /// adding it twice.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (_skipButton != null)
            {
                this._skipButton.onClick.AddIfNotPresent(this.HandleSkipClicked);
            }
        }

        protected virtual void OnDisable()
        {
            if (_skipButton != null)
            {
                this._skipButton.onClick.RemoveIfPresent(this.HandleSkipClicked);
            }
        }
    }
}
