/*
 * Animates one power breakdown: total, damaged, lost and recovered amounts as labels plus ring
 * charts. Setup first resets everything to zero at once and picks a background colour by whether
 * any power exists, then a coroutine waits the given delay and animates the labels to their values
 * and sets up the charts. Rows for damaged, lost and recovered are hidden when their value is
 * zero; the total row is always shown. The animation time is copied to the four animated label
 * helpers each time the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NScreens {
    public class ReportPowerWidget : MonoBehaviour {
        [SerializeField]
        private GameObject _initialContent;
        [SerializeField]
        private GameObject _damagedContent;
        [SerializeField]
        private GameObject _lostContent;
        [SerializeField]
        private GameObject _recoveredContent;
        [SerializeField]
        private GameObject _enabledIcon;
        [SerializeField]
        private GameObject _disabledIcon;
        [SerializeField]
        private UILabel _initialLabel;
        [SerializeField]
        private UILabel _damagedLabel;
        [SerializeField]
        private UILabel _lostLabel;
        [SerializeField]
        private UILabel _recoveredLabel;
        [SerializeField]
        private UITable _table;
        [SerializeField]
        private RadialDiagramWidget _innerDiagram;
        [SerializeField]
        private RadialDiagramWidget _outerDiagram;
        [SerializeField]
        private float _animationTime;
        [SerializeField]
        private List<UISprite> _backgroundSprites;
        
        /// <summary>
        /// One helper per label, so each number animates on its own.
        /// </summary>
        private readonly NAnimatedData _initialAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _damagedAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _lostAnimatedData = new NAnimatedData();
        private readonly NAnimatedData _recoveredAnimatedData = new NAnimatedData();

        public void Setup(ReportUnitsPower power, float animationDelay) {
            // Total above zero picks the normal background; zero or less picks the empty one.
            var backgroundColor = power.Total > 0 ? QUATELOR.Common.Helpers.NConstants.NColoursHelper.ReportNormalBackgroundColor : QUATELOR.Common.Helpers.NConstants.NColoursHelper.ReportEmptyBackgroundColor;
            _backgroundSprites.ForEach(s => s.color = backgroundColor);
            
            Reset(power);

            // Stopping earlier coroutines keeps a delayed run from a previous Setup from
            // overwriting these values.
            StopAllCoroutines();
            StartCoroutine(AnimateCoroutine(power, animationDelay));

            // Rows may have been shown or hidden, so the table is marked to lay out again.
            _table.repositionNow = true;
        }

        private void Reset(ReportUnitsPower power) {
            _enabledIcon.gameObject.SetActive(power.Total > 0);
            _disabledIcon.gameObject.SetActive(power.Total <= 0);
            
            SetValue(0, _initialLabel, _initialAnimatedData, _initialContent, instant: true, hideIfZero: false);
            // Rows whose final value is zero are hidden at once; the others show 0 until the
            // delayed animation starts.
            SetValue(0, _damagedLabel, _damagedAnimatedData, _damagedContent, instant: true, hideIfZero: power.Damaged == 0);
            SetValue(0, _lostLabel, _lostAnimatedData, _lostContent, instant: true, hideIfZero: power.Lost == 0);
            SetValue(0, _recoveredLabel, _recoveredAnimatedData, _recoveredContent, instant: true, hideIfZero: power.Recovered == 0);

            _innerDiagram.Reset();
            // The outer chart is optional and may be left unassigned.
            if (_outerDiagram != null)
                _outerDiagram.Reset();
        }

        private IEnumerator AnimateCoroutine(ReportUnitsPower power, float delay) {
            yield return new WaitForSeconds(delay);

            SetValue(power.Total, _initialLabel, _initialAnimatedData, _initialContent, instant: false, hideIfZero: false);
            SetValue(power.Damaged, _damagedLabel, _damagedAnimatedData, _damagedContent, instant: false, hideIfZero: true);
            SetValue(power.Lost, _lostLabel, _lostAnimatedData, _lostContent, instant: false, hideIfZero: true);
            SetValue(power.Recovered, _recoveredLabel, _recoveredAnimatedData, _recoveredContent, instant: false, hideIfZero: true);

            // The inner ring splits the total into damaged and lost parts; with total 1000,
            // damaged 200 and lost 0 only one segment, a fifth of the ring before trimming, is
            // drawn.
            _innerDiagram.Setup(power.Total, power.Damaged, power.Lost);
            if (_outerDiagram != null)
                _outerDiagram.Setup(power.Total, power.Recovered);
        }

        private void SetValue(long value, UILabel label, NAnimatedData animatedData, GameObject content, bool instant, bool hideIfZero) {
            // A row shows when its value is positive or hideIfZero is false.
            var isVisible = value > 0 || !hideIfZero;
            content.SetActive(isVisible);
            if (!isVisible) return;

            if (instant) {
                animatedData.Set(label, value, NAnimatedData.ReductFormatLong);
            } else {
                animatedData.Animate(label, value, 0, NAnimatedData.ReductFormatLong);
            }
        }
        
        private void OnEnable() {
            // Set on every enable, so a changed _animationTime applies the next time the object
            // becomes active.
            _initialAnimatedData.AnimationTime = _animationTime;
            _damagedAnimatedData.AnimationTime = _animationTime;
            _lostAnimatedData.AnimationTime = _animationTime;
            _recoveredAnimatedData.AnimationTime = _animationTime;
        }
    }
}
