/*
 * Folds and unfolds a quest panel by animating its widget's height between FoldedHeight and
 * UnfoldedHeight with DOTween. A button press calls ToggleFold, which turns on per-frame anchor
 * updates for the gradient and shows the reward background before flipping the state. SetFold
 * publishes OnFoldUnwrapping before it unfolds and OnFoldWrapped once a fold has finished, whether
 * instant or at the end of the tween. OnFoldPressed reports who triggered the change, with true
 * for the one-argument SetFold and false for a button press.
 */
using Core.Resources;
using Core.Utilities.Extensions;
using DG.Tweening;
using UI.NScreens.NQuestScreen;
using UnityEngine;

namespace QUATELOR.Widgets {
    public class NQuestFoldableWidget : FoldWidgetComponent {

        [SerializeField]
        private UIWidget _gradientWidget;

        [SerializeField]
        private GameObject _rewardBackground;

        public override void Setup(UIWidget widget, bool isFolded = true) {
            base.Setup(widget, isFolded);
        }

        public override void Release() {
            base.Release();
        }

        public override void SetFold(bool isFolded, bool instant, bool wrapButtonInstant = false) {
            // Asking for the current state is a no-op, and no events are published.
            if (IsFolded == isFolded) {
                return;
            }

            if (!isFolded) {
                OnFoldUnwrapping.Publish();
            }

            // Kills a running tween so the new one does not fight it over the height.
            if (_foldTween != null) {
                _foldTween.Kill();
                _foldTween = null;
            }

            IsFolded = isFolded;
            if (_wrapButton != null) {
                _wrapButton.SetWrapSetting(isFolded, wrapButtonInstant);
            }

            var sizeTo = isFolded ? FoldedHeight : UnfoldedHeight;
            if (instant) {
                SetDimensions(_widget.width, sizeTo);
                if (IsFolded) {
                    OnFoldWrapped.Publish();
                }
            } else {
                // The tween starts from the widget's current height, so reversing halfway through
                // continues smoothly from there.
                _foldTween = DOTween.To(() => _widget.height,
                        value => SetDimensions(_widget.width, value), sizeTo, AnimationTime)
                    .OnComplete(TweenCompleted);
            }
        }
        
        public override void SetFold(bool isFolded) {
            SetFold(isFolded, true, false);
            OnFoldPressed.Publish(this, true);
        }

        private void TweenCompleted() {
            if (IsFolded) {
                OnFoldWrapped.Publish();
            }
        }

        private void ToggleFold(bool instant) {
            // Anchors update every frame while the height changes. NQuestListItemDataView sets
            // them back to OnDemand after a fold finishes.
            _gradientWidget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            _rewardBackground.SetActive(true);
            SetFold(!IsFolded, instant, false);
        }

        private void SetDimensions(int width, int height) {
            _widget.SetDimensions(width, height);
        }
        
        /// <summary>
        /// Adding on enable and removing on disable keeps exactly one click handler while the
        /// widget is active.
        /// </summary>
        private void OnEnable() {
            _button.onClick.AddIfNotPresent(ButtonPressed);
        }

        private void OnDisable() {
            _button.onClick.RemoveIfPresent(ButtonPressed);
        }

        private void ButtonPressed() {
            ToggleFold(IsToggleInstant);
            OnFoldPressed.Publish(this, false);
        }
    }
}
