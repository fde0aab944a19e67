/*
 * Shows one unit's details: its parameter panel, rapid-fire widget, name and a ship render, all
 * set from the screen parameters and view model on activation. The UnitParamsView child is
 * initialized, activated, deactivated and deinitialized in step with this view. The other widgets
 * are only set up on activation.
 */
using Client.Base;
using Client.Monitors;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets.Labels;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NFleetConstructionScreen.Views;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NSubScreens.NUnitInfoSubScreen
{
    public class UnitInfoSubScreenView : ScreenViewBase<SSVModelUnitInfo, SSParamsUnitInfo>
    {
        [SerializeField] private UnitParamsView _unitParams;
        [SerializeField] private WidgetUnitInfoRapidfire _unitRapidfire;
        [SerializeField] private NLabel _unitName;
        [SerializeField] private NFleetShipView _shipRender;

        protected override void OnInitialized()
        {
            _unitParams.Initialize();
        }

        protected override void OnActivated(bool instantly)
        {
            _unitParams.Activate(new UnitParamsViewParams(ViewParams.UnitParams));
            _unitRapidfire.Setup(ViewParams.UnitParams);
            _unitName.text = ViewModel.UnitName;
            _shipRender.ShowNext(ViewModel.UnitId, false, true);
        }

        protected override void OnDeactivated(bool instantly)
        {
            _unitParams.Deactivate();
        }

        protected override void OnDeinitialized()
        {
            _unitParams.Deinitialize();
        }
    }
}
