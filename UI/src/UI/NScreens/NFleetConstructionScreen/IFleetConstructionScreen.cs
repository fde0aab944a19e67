/*
 * Declares a fleet construction screen: its ship id, per-type ship and category switch buttons,
 * unit counts to build, speed-up button visibility, and showing with screen parameters, optionally
 * sent to statistics with a start time.
 */
using QUATELOR.Screens;

namespace UI.NScreens.NFleetConstructionScreen
{
    public interface IFleetConstructionScreen
    {
        string ShipId { get; }
        AbstractScreenParameters GetActualScreenParametersForUISystem(AbstractScreenParameters currentHistoryScreenParameters);

        UIButton GetShipSwitchButton(string shipType);
        UIButton GetShipCategorySwitchButton(string shipType);

        void SetUnitsCountToBuild(string unitId, int count);

        void ShowSpeedUpButton();
        void HideSpeedUpButton();

        void Show(AbstractScreenParameters parameters);
        void Show(AbstractScreenParameters parameters, bool sendToStatistics, float showStartTimeS);
    }
}
