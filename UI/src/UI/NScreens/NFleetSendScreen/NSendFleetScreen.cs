/*
 * Thin screen shell for sending a fleet: it forwards the select-all request to its
 * NSendFleetScreenView and registers the send button and the prediction widget's spy button as
 * routed function buttons.
 */
using UI.NScreens.NLocalMapScreen;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace UI.NScreens.NFleetSendScreen {
public sealed class NSendFleetScreen : QUATELORScreenMVVM<NSendFleetScreenParameters> , IFunctionOwner , IScreenRouteOwner {
public override ScreenType ScreenType => ScreenType.FleetSend;

public SendFleetPredictionWidget PredictionWidget;
public NValueButton SendBtn;


/// <summary>
/// Casts ScreenView, so this works only while the view is an NSendFleetScreenView, which selects
/// every unit and drops any preset.
/// </summary>
public void SetSliderToMax() {
((NSendFleetScreenView) ScreenView).SetSliderToMax();
}

protected override void SetupRouting() {
base.SetupRouting();

FunctionRouteButtons.Add(ButtonFunctionTypes.SendButton , SendBtn);
FunctionRouteButtons.Add(ButtonFunctionTypes.GetPrediction , PredictionWidget.SendSpyButton);

FinishedSetupRouting();
}
}
}
