/*
 * Draws a ring chart where each nonzero value is a segment sized as its share of a total, and
 * animates the segments growing in order. The public Setup turns raw values into fractions of the
 * circle, then into cumulative end points, and a DOTween tween drives DiagramTweenHandler from 0
 * up to the last end point. Each frame, every visible segment sprite and its highlight sprite get
 * their fill bounds recomputed from the current tween value. The point list and the visible-sprite
 * lists are built together in Setup and must stay index-aligned for the handler to work.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens {
    public class RadialDiagramWidget : MonoBehaviour {
        /// <summary>
        /// Smallest fraction of the circle any nonzero segment may take, so tiny values stay
        /// visible.
        /// </summary>
        [SerializeField]
        private float _minSegmentSize;
        [SerializeField]
        private float _segmentGap;
        [SerializeField]
        private float _animationTime;
        [SerializeField]
        private Ease _animationEase;
        [SerializeField]
        private List<UISprite> _segmentSprites;
        [SerializeField]
        private List<UISprite> _highlightSprites;

        private Tweener _diagramTweener;
        private float _tweenTarget;
        private float _tweenProgress;
        private bool _totalFill;
        private List<float> _diagramPoints;
        private List<UISprite> _visibleSegmentSprites;
        private List<UISprite> _visibleHighlightSprites;

        /// <summary>
        /// A zero total or all-zero segments would divide by zero or draw nothing, so the widget is
        /// cleared instead.
        /// </summary>
        public void Setup(long totalValue, params long[] segmentValues) {
            if (totalValue == 0 || segmentValues.Sum() == 0) {
                Reset();
                return;
            }
            var normalizedValues = NormalizeValues(totalValue, segmentValues);
            Setup(normalizedValues);
        }

        private void Setup(List<float> normalizedValues) {
            _diagramPoints = GetDiagramPoints(normalizedValues);

            // True only when the last end point equals 1 within float.Epsilon; together with a
            // single point, it means one segment covers the whole ring, so no end gap is cut.
            var hasOnlyOneFill = Mathf.Abs(_diagramPoints.Max() - 1f) < float.Epsilon;
            var singleFill = _diagramPoints.Count == 1;
            _totalFill = hasOnlyOneFill && singleFill;

            // Sprites must be sorted into visible lists before Animate, because the tween handler
            // indexes those lists by point.
            SetupSprites(normalizedValues);
            Animate();
        }

        public void Reset() {
            _diagramTweener?.Kill();
            // Only fill amounts are zeroed; fillStart values are left as they were.
            _segmentSprites.ForEach(s => s.fillAmount = 0f);
            _highlightSprites.ForEach(s => s.fillAmount = 0f);
        }

        private void SetupSprites(List<float> normalizedValues) {
            _visibleSegmentSprites = new List<UISprite>();
            _visibleHighlightSprites = new List<UISprite>();
            // Sprites are taken by the value's position, so both sprite lists need at least as
            // many entries as there are values. Skipping values of zero or less matches
            // GetDiagramPoints, which keeps the visible lists aligned with the points.
            for (var i = 0; i < normalizedValues.Count; i++) {
                var segment = _segmentSprites[i];
                var highlight = _highlightSprites[i];
                
                if (normalizedValues[i] <= 0) {
                    segment.fillStart = 0;
                    segment.fillAmount = 0f;
                    
                    highlight.fillStart = 0;
                    highlight.fillAmount = 0f;
                } else {
                    _visibleSegmentSprites.Add(segment);
                    _visibleHighlightSprites.Add(highlight);
                }
            }
        }

        private List<float> NormalizeValues(long totalValue, params long[] segmentValues) {
            var normalizedValues = new List<float>();
            foreach (var value in segmentValues) {
                if (value == 0) {
                    // -1 marks a zero value so later steps skip it and hide its sprites.
                    normalizedValues.Add(-1);
                    continue;
                }
                
                // With _minSegmentSize 0.05 and total 100, a value of 98 gives 0.98 and a value of
                // 1 is raised from 0.01 to 0.05.
                var normalized = Mathf.Clamp((float)value / totalValue, _minSegmentSize, 1);
                normalizedValues.Add(normalized);
            }
            return normalizedValues;
        }

        private List<float> GetDiagramPoints(List<float> normalizedValues) {
            var diagramValues = new List<float>();
            // Raising small segments to the minimum can push the sum past 1; this is the excess to
            // trim. For 0.98 and 0.05 it is 0.03.
            var availableSpace = normalizedValues.Where(v => v >= 0).Sum() - 1;
            foreach (var normalized in normalizedValues) {
                if (normalized <= 0) continue;
                if (normalized <= _minSegmentSize || availableSpace <= 0) {
                    diagramValues.Add(normalized);
                    continue;
                }
                
                // Excess is taken from segments above the minimum, in order, never cutting one
                // below the minimum. In the example, 0.98 loses 0.03 to become 0.95 and the
                // remaining excess drops to 0, so 0.05 stays.
                var overLimit = normalized - _minSegmentSize;
                var spaceSpent = Mathf.Clamp(overLimit, 0f, availableSpace);
                var diagramValue = normalized - spaceSpent;
                
                diagramValues.Add(diagramValue);
                availableSpace -= spaceSpent;
            }
            
            var diagramPoints = new List<float>();
            var diagramPoint = 0f;
            // Running sums turn sizes into end points on the circle, so 0.95 and 0.05 become 0.95
            // and 1.0.
            foreach (var diagramValue in diagramValues) {
                diagramPoint += diagramValue;
                diagramPoints.Add(diagramPoint);
            }
            
            return diagramPoints;
        }

        private void Animate() {
            _tweenProgress = 0;
            _tweenTarget = _diagramPoints.Max();
            _diagramTweener?.Kill();
            // The getter reads _tweenProgress, which the handler updates, and the tween always
            // restarts from 0 after any running tween is killed.
            _diagramTweener = DOTween.To(() => _tweenProgress, DiagramTweenHandler, _tweenTarget, _animationTime).SetEase(_animationEase).SetAutoKill();
        }

        private void DiagramTweenHandler(float value) {
            _tweenProgress = value;
            var fillStart = 0f;
            var visibleSegmentIndex = 0;
            
            // Index i covers points and visible sprites alike, since both skip the same values.
            for (var i = 0; i < _diagramPoints.Count; i++) {
                var segment = _visibleSegmentSprites[i];
                var highlight = _visibleHighlightSprites[i];
                var fillEnd = _diagramPoints[i];
                var isFirstSegment = visibleSegmentIndex == 0;
                var isLastSegment = i == _segmentSprites.Count - 1 || i == _diagramPoints.Count - 1;

                // Each shared border gets half a gap from both sides. The ring's start gets none,
                // and a full single segment has no end gap.
                var gapStart = isFirstSegment ? 0 : _segmentGap / 2f;
                var gapEnd = _totalFill ? 0 : -_segmentGap / 2f;
                
                var segmentFillStart = fillStart + gapStart;
                // The end follows the tween value until it reaches the segment's own point. At
                // value 1 with points 0.95 and 1.0 and gap 0.02, the first segment spans 0 to 0.94
                // and the second 0.96 to 0.99.
                var segmentFillEnd = Mathf.Clamp(_diagramPoints[i], fillStart, value) + gapEnd;

                segment.fillStart = segmentFillStart;
                segment.fillAmount = segmentFillEnd;
                
                TweenHighlight(highlight, value, segmentFillStart, segmentFillEnd, isLastSegment, _diagramPoints[i]);

                fillStart = fillEnd;
                visibleSegmentIndex++;
            }
        }

        private void TweenHighlight(UISprite highlight, float value, float fillStart, float fillEnd, bool isLastSegment, float maxValue) {
            // The last segment's highlight stops moving once the tween passes that segment's end
            // point.
            value = isLastSegment ? Mathf.Clamp(value, 0f, maxValue) : value;
            // The three ranges join smoothly: at 0.25 the offset is 0.25 and the rotation -90 in
            // both branches, and at 0.5 the offset and rotation reach 0.
            if (value < 0.25f) {
                highlight.transform.localRotation = Quaternion.Euler(0, 180f, -90);
                highlight.fillStart = fillStart + 0.25f;
                highlight.fillAmount = fillEnd + 0.25f;
            } else if (value < 0.5f) {
                var rotation = Mathf.Clamp(Mathf.Lerp(-180f, 0f, value * 2f), -90f, 0f);
                highlight.transform.localRotation = Quaternion.Euler(0, 180f, rotation);
                highlight.fillStart = fillStart + 0.5f - value;
                highlight.fillAmount = fillEnd + 0.5f - value;
            } else {
                highlight.transform.localRotation = Quaternion.Euler(0, 180f, 0);
                highlight.fillStart = fillStart;
                highlight.fillAmount = fillEnd;
            }
        }
    }
}
