/*
 * Shows the espionage prediction state by choosing probe widget visibility, a right-panel state
 * and a state-controller state for each espionage state. The right-panel switch for New can be
 * deferred: SetPanelState stores it in a CachedCall, and Update counts the delay down and applies
 * it. Any later panel request replaces a pending one, and OnDisable drops it. SetTarget should be
 * called before a state that shows the probe, because the probe widget is given the stored
 * _target.
 */
using DG.Tweening;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
    public class PredictionViewStateController : MonoBehaviour
    {
        [SerializeField] private ViewStateControllerSendFleetRightPanel _rightPanelController;
        [SerializeField] private ViewStateControllerPredictionState _stateController;
        [SerializeField] private ViewStateControllerPredictionLossesSeverity _lossesController;
        [SerializeField] private SendFleetProbeWidget _probeWidget;
        [SerializeField] private float _panelAnimationTime;
        [SerializeField] private Ease _panelAnimationEase;
        [SerializeField] private float _changeToStateNewDelay = 0.45f;
        
        private CachedCall _cachedCall;
        private GalaxyEntity _target;

        public void SetState(VSM_Espionage.VSM_Espionage_State state, bool instant = false)
        {
            switch (state)
            {
                case VSM_Espionage.VSM_Espionage_State.New:
                    _probeWidget.Hide(instant);
                    // For New with animation, the panel switches to HasReport only after
                    // _changeToStateNewDelay (0.45 s by default), through Update. When instant is
                    // true the delay is 0, so the switch happens at once.
                    SetPanelState(VSM_SendFleetScreen_RightPanel.VSM_SendFleet_RightPanel.HasReport, instant, instant ? 0 : _changeToStateNewDelay);
                    break;
                case VSM_Espionage.VSM_Espionage_State.Expired:
                    _probeWidget.Show(false, _target);
                    SetPanelState(VSM_SendFleetScreen_RightPanel.VSM_SendFleet_RightPanel.NoReport, instant);  
                    break;
                case VSM_Espionage.VSM_Espionage_State.Old:
                    _probeWidget.Hide(instant);
                    SetPanelState(VSM_SendFleetScreen_RightPanel.VSM_SendFleet_RightPanel.HasReport, instant);   
                    break;
                case VSM_Espionage.VSM_Espionage_State.Spying:
                    _probeWidget.Show(instant, _target);
                    _probeWidget.ActivateRadar(instant);
                    SetPanelState(VSM_SendFleetScreen_RightPanel.VSM_SendFleet_RightPanel.NoReport, instant);   
                    break;
            }

            // The espionage state controller is switched after the panel and probe handling in
            // every case. It is addressed by the manager enum's name and the state's name as
            // strings.
            _stateController.SwitchIntoState(
                VSM_Espionage.Managers.VSM_Espionage_State.ToString(),
                state.ToString());
        }
        
        public void SetLosses(VSM_HasData.VSM_Prediction_Losses severity)
        {
            _lossesController.SwitchIntoState(
                VSM_HasData.Managers.VSM_Prediction_Losses.ToString(),
                severity.ToString(),
                0.3f,
                Ease.InOutSine);
        }

        public void SetTarget(GalaxyEntity target)
        {
            _target = target;
        }

        private void SetPanelState(VSM_SendFleetScreen_RightPanel.VSM_SendFleet_RightPanel state, bool instant, float delay = 0f)
        {
            // Clearing first means a new request always discards a pending delayed switch, so the
            // latest request wins. A HasReport still waiting from New cannot override a later
            // NoReport.
            _cachedCall = null;
            // Any positive delay only queues the call. Update later calls back with the default
            // delay of 0, which takes the direct path below.
            if (delay > float.Epsilon)
            {
                _cachedCall = new CachedCall(state, instant, delay);
                return;
            }

            _rightPanelController.SwitchIntoState(
                VSM_SendFleetScreen_RightPanel.Managers.VSM_SendFleet_RightPanel.ToString(),
                state.ToString(),
                instant ? 0 : _panelAnimationTime,
                _panelAnimationEase);
        }

        private void Update()
        {
            if (_cachedCall == null)
            {
                return;
            }
            
            // With a 0.45 s delay and frames of about 0.016 s, the queued switch fires after
            // roughly 29 frames.
            _cachedCall.Delay -= Time.deltaTime;
            if (_cachedCall.Delay > float.Epsilon)
            {
                return;
            }
            
            // The call is replayed without a delay so it applies immediately. The field is then
            // cleared so it runs only once.
            SetPanelState(_cachedCall.State, _cachedCall.Instant);
            _cachedCall = null;
        }

        private void OnDisable()
        {
            // A disabled component gets no Update calls, so without this a pending switch would
            // fire late when the object is enabled again.
            _cachedCall = null;
        }

        /// <summary>
        /// Holds one deferred panel request. Delay is decremented in place by Update.
        /// </summary>
        private class CachedCall
        {
            public VSM_SendFleetScreen_RightPanel.VSM_SendFleet_RightPanel State;
            public bool Instant;
            public float Delay;

            public CachedCall(VSM_SendFleetScreen_RightPanel.VSM_SendFleet_RightPanel state, bool instant, float delay)
            {
                State = state;
                Instant = instant;
                Delay = delay;
            }
        }
    }
}
