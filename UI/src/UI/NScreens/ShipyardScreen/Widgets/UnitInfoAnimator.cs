/*
 * Switches the unit info widget between its NameOnly, Basic and Full visual states. It uses the
 * ViewStateControllerUnitInfoWidget on the same GameObject and animates with a serialized duration
 * and ease.
 */
using DG.Tweening;
using UI.NScreens.ShipyardScreen.Widgets;
using UnityEngine;
using static VSM_UnitInfoWidget;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class UnitInfoAnimator : MonoBehaviour
    {
        [SerializeField]
        float _animationTime;
        [SerializeField]
        Ease _animationEase;

        ViewStateControllerUnitInfoWidget _viewStateController;

        public void SetState(InfoWidgetState widgetState, bool instant = false)
        {
            // The controller takes both the manager and the state as strings, built from enum
            // names.
            string states = VSM_UnitInfoWidget.Managers.VSM_UnitInfoWidget_Manager.ToString();
            string state = string.Empty;

            // For a value outside these three cases the state name stays empty.
            switch (widgetState)
            {
                case InfoWidgetState.NameOnly:
                    state = VSM_UnitInfoWidget_Manager.NameOnly.ToString();
                    break;
                case InfoWidgetState.Basic:
                    state = VSM_UnitInfoWidget_Manager.Basic.ToString();
                    break;
                case InfoWidgetState.Full:
                    state = VSM_UnitInfoWidget_Manager.Full.ToString();
                    break;
            }

            // Instant switches use a zero duration instead of the configured time.
            float animationTime = instant ? 0f : _animationTime;

            _viewStateController.SwitchIntoState(states, state, animationTime, _animationEase);
        }
        
        void Awake()
        {
            // Fetched in Awake, so SetState relies on Awake having run first.
            _viewStateController = GetComponent<ViewStateControllerUnitInfoWidget>();
        }
    }
}
