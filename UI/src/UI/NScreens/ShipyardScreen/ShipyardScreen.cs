/*
 * Fleet-construction screen that hands its public operations (selected ship id, switch buttons,
 * build counts and the speed-up button) to ShipyardScreenView. It registers the view's Activate
 * and Train buttons for function routing and asks the view model to re-check the unit state on
 * every screen update.
 */
using QUATELOR.Screens;
using UI.NScreens.NFleetConstructionScreen;
using QUATELOR.Localization;
using UI.NScreens.ShipyardScreen.States;
using QUATELOR.Navigation;
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;
using Assets.Scripts.UI.Helpers;

namespace UI.NScreens.ShipyardScreen
{
    public class ShipyardScreen : QUATELORScreenMVVM<NFleetConstructionScreenParameters>, IFleetConstructionScreen
    {
        public override ScreenType ScreenType
        {
            get { return ScreenType.FleetConstruction; }
        }

        /// <summary>
        /// Read through the view from the view model's UnitId, so it is empty until a unit is
        /// selected.
        /// </summary>
        public string ShipId => View.ShipId;

        /// <summary>
        /// Casts the base ScreenView, so a screen wired to a view of another type throws
        /// InvalidCastException on first use.
        /// </summary>
        private ShipyardScreenView View => (ShipyardScreenView) ScreenView;

        public UIButton GetShipSwitchButton(string shipType) => View.GetShipSwitchButton(shipType);

        public UIButton GetShipCategorySwitchButton(string shipType) => View.GetShipCategorySwitchButton(shipType);

        public void SetUnitsCountToBuild(string unitId, int count)
        {
            View.SetUnitsCountToBuild(unitId, count);
        }

        public void ShowSpeedUpButton() => View.ShowSpeedUpButton();

        public void HideSpeedUpButton() => View.HideSpeedUpButton();

        /// <summary>
        /// Ignores the history parameters and returns the view's live parameters. Their UnitId is
        /// overwritten whenever a ship is picked in the list, so the stored parameters carry the
        /// last selected ship.
        /// </summary>
        public override AbstractScreenParameters GetActualScreenParametersForUISystem(
            AbstractScreenParameters currentHistoryScreenParameters)
        {
            return View.Parameters;
        }

        protected override void SetupRouting()
        {
            base.SetupRouting();
            // Both buttons are added after the base routing setup and before FinishedSetupRouting
            // is called.
            FunctionRouteButtons.Add(ButtonFunctionTypes.Activate, View.ActivateButton);
            FunctionRouteButtons.Add(ButtonFunctionTypes.Train, View.TrainButton);
            FinishedSetupRouting();
        }

        /// <summary>
        /// Runs every frame, but the view model raises a state change only when the computed state
        /// differs from the stored one.
        /// </summary>
        protected override void ScreenUpdate()
        {
            base.ScreenUpdate();
            View.UpdateState();
        }
    }
}
