/*
 * Shows the shipyard state for a unit that is still locked. On activation it turns on and fills
 * the unlock requirements panel, the info widget, the unit details and a locked ship view for the
 * view model's UnitId, and it hides the substate switch button. Enter and Exit are the
 * IShipyardStateView entry points and forward to the ViewBase activation with false.
 */
using Core.Utilities.Extensions;
using MelveLia.UnityLogClient;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.ShipyardScreen.Widgets;
using UI.NWidgets.ShipRenderedCard;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.States
{
    public class ShipyardLockedStateView : ViewBase<ShipyardLockedViewModel, ViewParams<string>>,
        IShipyardStateView
    {
        [SerializeField] private UnlockRequirementsPanel _requirementsPanel;
        [SerializeField] private UnitInfoWidget _infoWidget;
        [SerializeField] private UnitInfoAnimator _infoWidgetAnimator;
        [SerializeField] private UnitDetailsWidget _unitDetails;
        [SerializeField] private DamageStatsAnimator _statsAnimator;
        [SerializeField] private GameObject _substateSwitchButton;
        [SerializeField] private ShipyardUnitView _shipView;
        
        public void Enter(ViewParams<string> parameters)
        {
            Activate(parameters, false);
        }

        
        public void Exit()
        {
            Deactivate(false);
        }

        protected override void OnActivated(bool instantly)
        {
            gameObject.SetActive(true);
            // The panel is enabled before Init runs; OnDeactivated turns it off again before
            // hiding this object.
            _requirementsPanel.gameObject.SetActive(true);
            _requirementsPanel.Init(ViewModel.UnitId);
            _infoWidget.SetUnit(ViewModel.UnitId);
            _infoWidgetAnimator.SetState(InfoWidgetState.NameOnly, true);
            _substateSwitchButton.SetActive(false);
            // The arguments are the reverse of the activate state's call, which passes false and
            // then true.
            _statsAnimator.SetVisibility(true, false);
            _unitDetails.Setup(ViewModel.UnitId);
            _shipView.ShowUnit(ViewModel.UnitId, ShipViewState.Locked);
        }

        protected override void OnDeactivated(bool instantly)
        {
            _requirementsPanel.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
