/*
 * Shows a details panel for one unit with three tabs: damage bonuses, weaknesses and technologies,
 * each backed by its own view. Toggles choose the tab; SetMode shows only the matching view and
 * fades the content in from transparent through a DOTween alpha tween. Enabling the panel resets
 * it to the damage tab. Setup passes the unit id to all three views, so switching tabs loads
 * nothing further. UpdateClipPanels is called from outside around show transitions to make panels
 * and views recompute their widgets.
 */
using Core.Utilities.Extensions;
using DG.Tweening;
using System.Collections.Generic;
using UI.NScreens.ShipyardScreen.Widgets;
using UnityEngine;

namespace UI.NScreens
{
    public class UnitDetailsWidget : MonoBehaviour
    {
        enum UnitDetailsMode
        {
            Damage,
            Weakness,
            Technologies
        }

        [SerializeField]
        DamageStatsView _bonusView;
        [SerializeField]
        DamageStatsView _weaknessView;
        [SerializeField]
        UnitTechnologiesView _technologiesView;
        [SerializeField]
        FoldingTabHeader _toggleHeader;
        [SerializeField]
        UIToggle _damageBonusToggle;
        [SerializeField]
        UIToggle _weaknessToggle;
        [SerializeField]
        UIToggle _technologiesToggle;
        [SerializeField]
        UIWidget _content;
        [SerializeField]
        float _stateChangeTime;
        [SerializeField]
        Ease _stateChangeEase;

        [SerializeField] List<UIPanel> _clipPanels;

        Tweener _tweener;

        public void Setup(string unitId)
        {
            // Both tabs use the same view type; the boolean separates the bonus data from the
            // weakness data.
            _bonusView.Setup(unitId, true);
            _weaknessView.Setup(unitId, false);
            _technologiesView.Setup(unitId);
            TweenModeChange();
        }

        public void UpdateClipPanels(bool isShowingUp)
        {
            //prevent containers from clipping widgets
            foreach (var panel in _clipPanels)
            {
                if (panel.gameObject.activeInHierarchy)
                {
                    // Invalidate(false) runs on every widget of each active panel; inactive panels
                    // are skipped.
                    panel.widgets.ForEach(w => w.Invalidate(false));
                }
            }

            //force bounds recalculation
            if (isShowingUp)
            {
                // The three views are invalidated only when showing, not when hiding.
                _bonusView.Invalidate();
                _weaknessView.Invalidate();
                _technologiesView.Invalidate();
            }
        }


        #region TOGGLE_EVENTS

        void OnDamageToggleSelected()
        {
            // The handler also runs when the toggle turns off. This check limits SetMode to the
            // toggle that turned on, so one tab switch does not run SetMode twice.
            if (_damageBonusToggle.value)
            {
                SetMode(UnitDetailsMode.Damage);
            }
        }

        void OnWeaknessToggleSelected()
        {
            if (_weaknessToggle.value)
            {
                SetMode(UnitDetailsMode.Weakness);
            }
        }

        void OnTechnologiesToggleSelected()
        {
            if (_technologiesToggle.value)
            {
                SetMode(UnitDetailsMode.Technologies);
            }
        }

        #endregion


        void SetMode(UnitDetailsMode mode)
        {
            _bonusView.gameObject.SetActive(mode == UnitDetailsMode.Damage);
            _weaknessView.gameObject.SetActive(mode == UnitDetailsMode.Weakness);
            _technologiesView.gameObject.SetActive(mode == UnitDetailsMode.Technologies);

            TweenModeChange();
        }

        void TweenModeChange()
        {
            if (_tweener != null)
            {
                // A running fade is killed with completion, so its alpha jumps to 1 just before
                // the new fade resets it to 0.
                _tweener.Kill(true);
            }
            _content.alpha = 0f;
            // Example: with _stateChangeTime 0.3, the content goes from alpha 0 to 1 over 0.3
            // seconds with the serialized ease, and auto-kill frees the tween when done.
            _tweener = DOTween.To(() => _content.alpha, a => _content.alpha = a, 1f, _stateChangeTime).SetEase(_stateChangeEase).SetAutoKill(true);
        }

        void OnEnable()
        {
            SetMode(UnitDetailsMode.Damage);
            // The toggles are set without notification, so their handlers do not call SetMode a
            // second time.
            _damageBonusToggle.Set(true, false);
            _weaknessToggle.Set(false, false);
            _technologiesToggle.Set(false, false);

            _toggleHeader.Refresh();
        }

        void Start()
        {
            // AddIfNotPresent adds a callback only when it is not already registered, so each
            // handler is attached once.
            _damageBonusToggle.onChange.AddIfNotPresent(new EventDelegate.Callback(OnDamageToggleSelected));
            _weaknessToggle.onChange.AddIfNotPresent(new EventDelegate.Callback(OnWeaknessToggleSelected));
            _technologiesToggle.onChange.AddIfNotPresent(new EventDelegate.Callback(OnTechnologiesToggleSelected));
        }
    }
}
