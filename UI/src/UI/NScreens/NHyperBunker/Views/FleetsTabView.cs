/*
 * Presents the bunker fleets, orbit fleets and unit selection panel widgets as one tab. The tab
 * passes its own initialize, activate, deactivate and deinitialize calls on to each widget. While
 * the tab is active, the shared header's back button is routed to Back. Back closes the unit
 * selection panel if it is showing and only otherwise steps back through the system.
 */
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NHyperBunker.ViewModels;
using UnityEngine;

namespace UI.NScreens.NHyperBunker.Views
{
    public sealed class FleetsTabView : ViewBase<FleetsInBunkerViewModel>
    {
        [SerializeField] private FleetsInBunkerView _widgetBunkerFleets;
        [SerializeField] private FleetsOnOrbitView _widgetOrbitFleets;
        [SerializeField] private UnitsSelectionPanelView _widgetUnitsSelectionPanel;

        protected override void OnInitialized()
        {
            _widgetBunkerFleets.Initialize();
            _widgetOrbitFleets.Initialize();
            _widgetUnitsSelectionPanel.Initialize();
        }

        protected override void OnDeinitialized()
        {
            _widgetBunkerFleets.Deinitialize();
            _widgetOrbitFleets.Deinitialize();
            _widgetUnitsSelectionPanel.Deinitialize();
        }

        protected override void OnActivated(bool instantly)
        {
            // The header's back delegate is shared state. It is set here and cleared in
            // OnDeactivated, so the back button reaches this tab only while the tab is active.
            QUATELOR.QUATELORSystem.Instance.HeaderWidget.BackDelegate = new EventDelegate(Back);

            _widgetBunkerFleets.Activate();
            _widgetOrbitFleets.Activate();
            _widgetUnitsSelectionPanel.Activate();
            // This runs after Activate, so each activation starts with the selection panel reset.
            _widgetUnitsSelectionPanel.ResetPanel(true);
        }

        protected override void OnDeactivated(bool instantly)
        {
            _widgetUnitsSelectionPanel.Deactivate();
            _widgetBunkerFleets.Deactivate();
            _widgetOrbitFleets.Deactivate();
            QUATELOR.QUATELORSystem.Instance.HeaderWidget.BackDelegate = null;
        }

        public void Back()
        {
            if (_widgetUnitsSelectionPanel.IsShown)
            {
                _widgetUnitsSelectionPanel.OnButtonHidePressed();
                return;
            }

            QUATELOR.QUATELORSystem.Instance.Back();
        }
    }
}
