/*
 * Shows the shipyard state for a unit that can be activated. On activation it points the info
 * widget, the ship view and the stats at the view model's UnitId. A button press starts the ship
 * view's unlock, asks ShipyardActivateViewModel to queue the activation command and retires the
 * button. The shipyard calls Enter and Exit through IShipyardStateView, and these route into the
 * ViewBase hooks below.
 */
using Core.Utilities.Extensions;
using MelveLia.UnityLogClient;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.ShipyardScreen.Widgets;
using UI.NWidgets.ShipRenderedCard;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.States
{
    public class ShipyardActivateStateView : ViewBase<ShipyardActivateViewModel, ViewParams<string>>,
        IShipyardStateView
    {
        /// <summary>
        /// Public, unlike the serialized private fields; it is shown on activation and hidden again
        /// both on click and on deactivation.
        /// </summary>
        public UIButton ActivateButton;
        
        [SerializeField] private UnitInfoWidget _infoWidget;
        [SerializeField] private UnitInfoAnimator _infoWidgetAnimator;
        [SerializeField] private GameObject _substateButton;
        [SerializeField] private DamageStatsAnimator _statsAnimator;
        [SerializeField] private ShipyardUnitView _shipView;

        #region IShipyardStateView

        public void Enter(ViewParams<string> parameters)
        {
            Activate(parameters, false);
        }

        public void Exit()
        {
            Deactivate(false);
        }

        #endregion

        #region ViewBase

        protected override void OnActivated(bool instantly)
        {
            gameObject.SetActive(true);
            _infoWidget.SetUnit(ViewModel.UnitId);
            _infoWidgetAnimator.SetState(InfoWidgetState.NameOnly, true);
            ActivateButton.gameObject.SetActive(true);
            // AddIfNotPresent stops repeated activations from stacking the handler, so a single
            // click cannot queue one activation command per stacked copy.
            ActivateButton.onClick.AddIfNotPresent(ActivateButtonClick);
            _substateButton.SetActive(false);
            _statsAnimator.SetVisibility(false, true);
            // The ship is always shown locked here; only the click below starts its unlock.
            _shipView.ShowUnit(ViewModel.UnitId, ShipViewState.Locked);
        }

        protected override void OnDeactivated(bool instantly)
        {
            ActivateButton.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// After the first click the handler is removed, so later clicks do nothing until the next
        /// OnActivated adds it again.
        /// </summary>
        private void ActivateButtonClick()
        {
            _shipView.StartUnlock();
            ViewModel.ActivateUnit();
            ActivateButton.gameObject.SetActive(false);
            ActivateButton.onClick.RemoveIfPresent(ActivateButtonClick);
        }
       
        #endregion
    }
}
