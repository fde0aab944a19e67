/*
 * Shows or hides the damage stats widget by switching a view-state controller between its Visible
 * and Hidden states. While that switch is running, it updates the unit details clip panels every
 * frame. SetVisibility records the target state, starts the switch with either zero or the
 * configured duration, and stores the finish time that Update checks. Awake fetches the controller
 * from the same GameObject, so it must run before SetVisibility.
 */
using DG.Tweening;
using UI.NScreens;
using UnityEngine;


public class DamageStatsAnimator : MonoBehaviour
{
    #region Private members

    [SerializeField] private UnitDetailsWidget _unitDetails;
    [SerializeField] private float _animationTime;
    [SerializeField] private Ease _easeType;

    private ViewStateControllerDamageStatsWidget _controller;
    private float _animationFinishTime;
    private VSM_DamageStatsWidget.VSM_DamageStatsWidget_Manager _state = VSM_DamageStatsWidget.VSM_DamageStatsWidget_Manager.Hidden;

    #endregion

    #region Public methods

    public void SetVisibility(bool visible, bool instant = false)
    {
        _state = visible
            ? VSM_DamageStatsWidget.VSM_DamageStatsWidget_Manager.Visible
            : VSM_DamageStatsWidget.VSM_DamageStatsWidget_Manager.Hidden;

        float duration = instant ? 0f : _animationTime;
        _controller.SwitchIntoState(VSM_DamageStatsWidget.Managers.VSM_DamageStatsWidget_Manager.ToString(), _state.ToString(), duration, _easeType, false);
        // With instant set, the finish time equals the current time, so the strict check in Update
        // is already false and no clip-panel update happens.
        _animationFinishTime = Time.time + duration;
    }

    #endregion

    #region Unity

    private void Awake()
    {
        _controller = GetComponent<ViewStateControllerDamageStatsWidget>();
    }

    private void Update()
    {
        // Keep clip panels in sync while the animation is running
        if (Time.time < _animationFinishTime)
        {
            _unitDetails.UpdateClipPanels(_state == VSM_DamageStatsWidget.VSM_DamageStatsWidget_Manager.Visible);
        }
    }

    #endregion
}
