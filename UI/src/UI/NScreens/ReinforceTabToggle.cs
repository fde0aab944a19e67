/*
 * Folding tab for one side of a rally. Setup fills it from the side's commander planet, and the
 * fold state is held in its own bool rather than in a toggle. SetValue either applies the end
 * state at once or animates a progress value with DOTween. TweenHandler turns that progress into
 * width, anchor updates and the alpha of the widgets shown only when open. Clicks are passed on
 * through the ToggleClicked event so that an owner can react to them.
 */
using System;
using System.Collections.Generic;
using Client.Helpers;
using DG.Tweening;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
    public class ReinforceTabToggle : FoldingTabBase
    {
        /// <summary>
        /// Starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event Action<ReinforceTabToggle> ToggleClicked = (t) => { };

        
        [SerializeField]
        private UIWidget _widget;

        [SerializeField]
        private NCorpFlagWidget _flag;
        
        [SerializeField]
        private UILabel _corpNameLabel;
        
        [SerializeField]
        private UILabel _userCountLabel;

        [SerializeField]
        private UISprite _spriteBackground;

        [SerializeField]
        private float _inactiveWidth;

        [SerializeField]
        private float _activeWidthOffset;

        [SerializeField]
        private float _foldTime;

        [SerializeField]
        private Ease _foldEase;

        [SerializeField]
        private List<UIWidget> _anchors;

        [SerializeField]
        private List<UIWidget> _activeWidgets;

        private RallySide _side;
        private Tweener _tweener;
        private float _tweenProgress;

        private bool _value;
        
        
        public override bool Value
        {
            get { return _value; }
        }
        
        public RallySide Side
        {
            get { return _side; }
        }




        public void Setup(RallySide side)
        {
            _side = side;
            GalaxyPlanet planet = _side.Commander.Planet;
            _flag.Setup(planet);

            _spriteBackground.color = SharedSpriteHelper.SharedToColor(planet.CorporationFlag.Background.Color);

            _userCountLabel.text = _side.UserCount.ToString();
            // Name and tag become "Name [TAG]"; the label's resulting width later sets the
            // unfolded width.
            _corpNameLabel.text = $"{planet.CorporationName} [{planet.CorporationTag}]";
            _corpNameLabel.ProcessText(false, true);
        }


        public override void SetValue(bool value, bool instant = true)
        {
            // Repeated calls with the same value do nothing, so a running animation is not
            // restarted.
            if (value == _value)
                return;
            
            _value = value;
            // Progress starts at the opposite end, so an animated change always plays the full
            // fold or unfold rather than resuming midway.
            _tweenProgress = _value ? 0f : 1f;

            UpdateToggle(instant);
        }


        private void UpdateToggle(bool instant)
        {
            // Unlike the animated path, instant mode applies the end value for the current state
            // directly.
            if (instant)
                TweenHandler(_value ? 1f : 0f);
            else    
                PlayTween();
        }


        private void PlayTween()
        {
            if (_tweener != null)
                _tweener.Kill(false);

            var target = _value ? 1f : 0f;
            _tweener = DOTween.To(() => _tweenProgress, TweenHandler, target, _foldTime).SetEase(_foldEase).SetAutoKill();
        }
        
        
        private void TweenHandler(float value)
        {
            _tweenProgress = value;
            // Recomputed on every update, so the open width follows the current name label:
            // inactive 60, label 120 and offset 20 give 200.
            var activeWidth = _inactiveWidth + _corpNameLabel.width + _activeWidthOffset;
            
            _widget.width = Mathf.RoundToInt(Mathf.Lerp(_inactiveWidth, activeWidth, value));
            
            _anchors.ForEach(a => a.UpdateAnchors());
            // Widgets that belong to the open state fade linearly with progress and are fully
            // hidden when folded.
            _activeWidgets.ForEach(w => w.alpha = value);

            OnTweenUpdated();            
        }


        private void OnClick()
        {
            ToggleClicked(this);
        }
        
        
        /// <summary>
        /// Reapplies the end state for the current value whenever the tab is enabled or disabled.
        /// </summary>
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
