/*
 * Animates a widget's height between a folded and an unfolded value, either at once or through a
 * DOTween tween. Every height step goes through one setter, whether it comes from the tween or
 * from an instant call. That setter rounds the height up, refreshes the anchors of the dependent
 * rects and raises a progress event.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens
{
    public class FoldingWidget : MonoBehaviour
    {
        [SerializeField] private UIWidget _widget;
        [SerializeField] private int _foldedHeight;
        [SerializeField] private int _unfoldedHeight;
        [SerializeField] private float _foldTime;
        [SerializeField] private Ease _foldEase;
        [SerializeField] private List<UIRect> _anchoredWidgets;

        private Tweener _foldTweener;

        public event Action<bool> UnfoldStarted = instant => { };
        public event Action<float> WidgetSizeChanged = progress => { };

        public bool Unfolded { get; private set; }
        public int FoldedHeight { get { return _foldedHeight; } set { _foldedHeight = value; } }
        public int UnfoldedHeight { get { return _unfoldedHeight; } set { _unfoldedHeight = value; } }

        public void SetFold(bool unfold, bool instant = false)
        {
            // UnfoldStarted fires only on a change from folded to unfolded. Calling SetFold(true)
            // on a widget that is already unfolded raises nothing.
            if (!Unfolded && unfold)
            {
                UnfoldStarted(instant);
            }

            // Killing the running tween first stops two tweens from writing the height at once. An
            // instant call also stops a half-finished animation this way.
            _foldTweener?.Kill();

            Unfolded = unfold;
            float target = Unfolded ? _unfoldedHeight : _foldedHeight;

            if (instant)
            {
                SetWidgetHeight(target);
            }
            else
            {
                // The tween starts from the widget's current height, so reversing mid-animation
                // carries on from where it is instead of jumping.
                _foldTweener = DOTween.To(() => _widget.height, SetWidgetHeight, target, _foldTime).SetEase(_foldEase).SetUpdate(UpdateType.Normal).SetAutoKill();
            }
        }

        private void SetWidgetHeight(float currentHeight)
        {
            // Progress is 0 at the folded height and 1 at the unfolded height. For example, with
            // folded 100 and unfolded 300, a current height of 200 gives 0.5.
            float progress = (currentHeight - _foldedHeight) / (_unfoldedHeight - _foldedHeight);
            // The height is rounded up, so a tween value of 200.2 sets 201.
            _widget.height = Mathf.CeilToInt(currentHeight);

            _anchoredWidgets.ForEach(w =>
            {
                w.UpdateAnchors();
            });

            WidgetSizeChanged(progress);
        }
    }
}
