/*
 * Drives a folding tab from an NGUI toggle. The toggle's value picks the target state, and one
 * progress number from 0 (folded) to 1 (unfolded) sets the label fades, tab width, anchors and
 * icon position. Clicks reach the tab through the toggle's onChange and play a DOTween animation
 * of that progress. SetValue and enable/disable apply the progress at once instead. TweenHandler
 * is the only method that writes these visuals, so both paths look the same at the same progress.
 */
using System.Collections.Generic;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Common;
using UnityEngine;

namespace UI.NScreens
{
    public class FoldingTabToggle : FoldingTabBase
    {
        [SerializeField]
        private UIToggle _toggle;

        [SerializeField]
        private UIToggleHelper _toggleHelper;

        [SerializeField]
        private UIWidget _widget;

        [SerializeField]
        private UITable _contentTable;

        [SerializeField]
        private UISprite _iconSprite;

        [SerializeField]
        private UIWidget _iconTableAnchor;

        [SerializeField]
        private Transform _iconContainer;

        
        [SerializeField]
        private UILabel _activeLabel;

        [SerializeField]
        private UILabel _inactiveLabel;

        [SerializeField]
        private Color _iconActiveColor;

        [SerializeField]
        private Color _iconInactiveColor;

        [SerializeField]
        private float _activeWidth;

        [SerializeField]
        private float _inactiveWidth;

        
        [SerializeField]
        private float _foldTime;

        [SerializeField]
        private Ease _foldEase;

        [SerializeField]
        private List<UIWidget> _anchors;

        /// <summary>
        /// Current fold animation, kept so that a new animation can stop it first.
        /// </summary>
        private Tweener _tweener;
        
        /// <summary>
        /// Last applied progress, from 0 folded to 1 unfolded; it is also the value a new tween
        /// starts from.
        /// </summary>
        private float _tweenProgress;


        public override bool Value
        {
            get { return _toggle.value; }
        }
        
        
        /// <summary>
        /// Sets the state from code: progress jumps straight to the end that matches value, and
        /// UpdateToggle is called with true, so no animation plays.
        /// </summary>
        public override void SetValue(bool value, bool instant = true)
        {
            _toggle.value = value;
            _tweenProgress = value ? 1f : 0f;
            _toggleHelper.OnToggleChange();

            UpdateToggle(true);
        }


        private void UpdateToggle(bool instant)
        {
            _iconSprite.color = _toggle.value ? _iconActiveColor : _iconInactiveColor;
            
            _activeLabel.gameObject.SetActive(_toggle.value);
            _inactiveLabel.gameObject.SetActive(!_toggle.value);

            _contentTable.Reposition();
            
            // Instant mode reapplies the stored progress, not the toggle's target; only SetValue
            // moves that progress to an end beforehand.
            if (instant)
                TweenHandler(_tweenProgress);
            else    
                PlayTween();
        }

        private void AnimateToggle()
        {
            UpdateToggle(false);
        }


        private void PlayTween()
        {
            // Kill(false) stops the tween without jumping to its end, so a reversed click animates
            // from the current progress instead of snapping.
            if (_tweener != null)
                _tweener.Kill(false);

            var target = _toggle.value ? 1f : 0f;
            _tweener = DOTween.To(() => _tweenProgress, TweenHandler, target, _foldTime).SetEase(_foldEase).SetAutoKill();
        }
        
        
        private void TweenHandler(float value)
        {
            _tweenProgress = value;
            
            // Squaring the alphas gives a crossfade that dips in the middle: at value 0.5 both
            // labels are at 0.25 alpha.
            _activeLabel.alpha = value * value;
            _inactiveLabel.alpha = (1f - value) * (1f - value);
            // Example: inactive width 100, active 300 and value 0.5 give width 200; the anchors
            // are refreshed right after so dependent widgets follow the new width.
            _widget.width = Mathf.RoundToInt(Mathf.Lerp(_inactiveWidth, _activeWidth, value));
            _anchors.ForEach(a => a.UpdateAnchors());
            
            // The icon moves from its container's origin at 0 to the table anchor's spot at 1,
            // with that spot converted into the container's local space.
            var iconStartPos = _iconContainer.InverseTransformPoint(_iconTableAnchor.transform.position);
            var iconPos = Vector3.Lerp(Vector3.zero, iconStartPos, value);
            _iconSprite.transform.localPosition = iconPos;

            OnTweenUpdated();            
        }


        private void Awake()
        {
            // Toggle clicks take the animated path; AddIfNotPresent keeps a second subscription
            // from being added.
            _toggle.onChange.AddIfNotPresent(AnimateToggle);
        }
        
        
        private void Start()
        {
            // Sizes the table anchor like the icon, so the table keeps room for the icon to land
            // in.
            _iconTableAnchor.width = _iconSprite.width;
            _iconTableAnchor.height = _iconSprite.height;
        }

        
        private void OnEnable()
        {
            UpdateToggle(true);
        }
        
        private void OnDisable()
        {
            UpdateToggle(true);
        }
    }
}
