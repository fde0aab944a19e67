/*
 * Folds and unfolds a widget between FoldedHeight and a taller height, driven by its button or by
 * SetFold. Setup must run before any press, since SetFold resizes the assigned widget. Changes are
 * either instant or tweened with DOTween. OnFoldUnwrapping fires before an unfold, and
 * OnFoldWrapped fires once a fold finishes. OnFoldPressed carries a flag: true from the
 * one-argument SetFold and false from a button press.
 */
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Widgets.Buttons;
using UnityEngine;

namespace QUATELOR.Widgets
{
    public class FoldWidgetComponent : MonoBehaviour
    {
        public int FoldedHeight;

        [SerializeField]
        protected UIWidget _contentWidget;

        public int UnfoldedHeightOffset;

        [SerializeField]
        protected UIButton _button;
        protected NWrapButton _wrapButton;
        protected UIWidget _widget;

        protected int UnfoldedHeight
        {
            // Worked: FoldedHeight 80, content height 200 and offset 10 give an unfolded height of
            // 290.
            get { return this.FoldedHeight + this._contentWidget.height + this.UnfoldedHeightOffset; }
        }

        protected DG.Tweening.Tween _foldTween;

        public bool IsToggleInstant = true;
        public float AnimationTime = 0.48f;
        public Ease AnimationEase = Ease.OutExpo;

        public bool IsFolded { get; protected set; }

        public EventTrigger<FoldWidgetComponent, bool> OnFoldPressed = new EventTrigger<FoldWidgetComponent, bool>();
        public EventTrigger OnFoldUnwrapping = new EventTrigger();
        public EventTrigger OnFoldWrapped = new EventTrigger();

        public UIWidget Widget
        {
            get { return _widget; }
        }

        public virtual void Setup(UIWidget widget, bool isFolded = true)
        {
            _wrapButton = _button as NWrapButton;
            _widget = widget;
            // Inverting IsFolded first defeats the early return in SetFold, so the requested state
            // is applied instantly on setup.
            IsFolded = !isFolded;
            SetFold(isFolded, instant:true, wrapButtonInstant:true);
        }

        public virtual void Release()
        {
            _widget = null;
        }

        public virtual void SetFold(bool isFolded, bool instant, bool wrapButtonInstant = false)
        {
            if (IsFolded == isFolded)
                return;

            if (!isFolded)
            {
                OnFoldUnwrapping.Publish();
            }
            
            // Killing a running tween stops it from fighting the new target height; by DOTween
            // default the killed tween's OnComplete does not run.
            if (_foldTween != null)
            {
                _foldTween.Kill();
                _foldTween = null;
            }


            IsFolded = isFolded;

            if (_wrapButton != null)
            {
                _wrapButton.SetWrapSetting(isFolded, wrapButtonInstant);
            }

            var targetHeight = isFolded ? this.FoldedHeight : this.UnfoldedHeight;
            if (instant)
            {
                this.SetDimensions(this._widget.width, targetHeight);

                if (IsFolded)
                {
                    OnFoldWrapped.Publish();
                }

                return;
            }

            // The tween starts from the widget's current height, so a reversal mid-animation
            // continues from where it stopped. TweenCompleted publishes OnFoldWrapped only if the
            // widget is still folded.
            this._foldTween = DG.Tweening.DOTween.To(() => this._widget.height, (int value) => SetDimensions(this._widget.width, value), targetHeight, AnimationTime)
                .OnComplete(TweenCompleted);
        }

        public virtual void SetFold(bool isFolded)
        {
            SetFold(isFolded, instant:true);
            
            OnFoldPressed.Publish(this, true);
        }

        private void TweenCompleted()
        {
            if (IsFolded)
            {
                OnFoldWrapped.Publish();
            }
        }

        private void ToggleFold(bool instant)
        {
            SetFold(!IsFolded, instant: instant);
        }

        private void SetDimensions(int width, int height)
        {
            this._widget.SetDimensions(width, height);
        }

        /// <summary>
        /// The handler is added on enable and removed on disable, so a disabled component ignores
        /// clicks. AddIfNotPresent keeps repeated enables from doubling the handler.
        /// </summary>
        private void OnEnable()
        {
            this._button.onClick.AddIfNotPresent(ButtonPressed);
        }

        private void OnDisable()
        {
            this._button.onClick.RemoveIfPresent(ButtonPressed);
        }

        private void ButtonPressed()
        {
            ToggleFold(IsToggleInstant);
            OnFoldPressed.Publish(this, false);
        }
    }
}
