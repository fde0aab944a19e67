/*
 * Fills the unit parameter panel from its view model: power, six parameter rows with their boost
 * values, and the engine and weapon type labels. It then refreshes the two side tables and the
 * outer table. It refreshes when activated and again whenever the view model raises
 * OnDataInvalidated. LateUpdate also repeats the table refreshes for a few frames after each
 * enable.
 */
using Client.Base;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using QUATELOR.Widgets.Tables;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NSubScreens.NUnitInfoSubScreen
{
    public class UnitParamsView : ViewBase<UnitParamsViewModel, UnitParamsViewParams>
    {
        [SerializeField] private NWidgetPowerVolume _powerParameterWidget;
        [SerializeField] private NWidgetUnitParam _damageParameterWidget;
        [SerializeField] private NWidgetUnitParam _speedParameterWidget;
        [SerializeField] private NWidgetUnitParam _fuelParameterWidget;
        [SerializeField] private NWidgetUnitParam _shieldParameterWidget;
        [SerializeField] private NWidgetUnitParam _unitsParameterWidget;
        [SerializeField] private NWidgetUnitParam _capacityParameterWidget;
        [SerializeField] private NWidgetTwoPartLabel _engineTypeLabel;
        [SerializeField] private NWidgetTwoPartLabel _weaponTypeLabel;

        [SerializeField] private NTableWrapper _paramsTable;
        [SerializeField] private NTableWrapper _paramsTableWrapperLeft;
        [SerializeField] private NTableWrapper _paramsTableWrapperRight;

        /// <summary>
        /// Frames of extra table refreshes left; LateUpdate runs while this is zero or above, so
        /// the value 2 gives three passes.
        /// </summary>
        private int _layoutPassCountdown = 2;

        protected override void OnActivated(bool instantly)
        {
            Refresh();
        }

        protected override void OnDeactivated(bool instantly)
        {
        }

        protected override void Subscribe()
        {
            ViewModel.OnDataInvalidated += DataInvalidated;
        }

        protected override void Unsubscribe()
        {
            ViewModel.OnDataInvalidated -= DataInvalidated;
        }

        private void Refresh()
        {
            _powerParameterWidget.SetupPower(ViewModel.Power, true);

            // Each row gets its value, its boost and a boost type; the capacity row passes no
            // boost type.
            _damageParameterWidget.Setup(ViewModel.Damage, ViewModel.DamageBoost, null, null, BoostTypes.DamageBoost);
            _speedParameterWidget.Setup(ViewModel.Speed, ViewModel.SpeedBoost, null, null, BoostTypes.Speed);
            _fuelParameterWidget.Setup(ViewModel.Fuel, ViewModel.FuelBoost, null, null, BoostTypes.Fuel);
            _shieldParameterWidget.Setup(ViewModel.Hp, ViewModel.HpBoost, null, null, BoostTypes.HpBoost);
            _unitsParameterWidget.Setup(ViewModel.Units, ViewModel.UnitsBoost, null, null, BoostTypes.FleetDestruction);
            _capacityParameterWidget.Setup(ViewModel.Capacity, ViewModel.CapacityBoost);

            _engineTypeLabel.Setup(NLocaleSystem.GetString("unitparam_enginetype"), ViewModel.EngineType);
            _weaponTypeLabel.Setup(NLocaleSystem.GetString("unitparam_weapontype"), ViewModel.WeaponType);

            // The left and right tables are refreshed before the outer table, the same order
            // LateUpdate uses.
            _paramsTableWrapperLeft.RefreshWithTable();
            _paramsTableWrapperRight.RefreshWithTable();
            _paramsTable.RefreshWithTable();
        }

        private void DataInvalidated()
        {
            Refresh();
        }

        private void LateUpdate()
        {
            // After the third pass the countdown reaches -1, and the method returns early until
            // OnEnable resets it.
            if (_layoutPassCountdown < 0)
                return;
            _paramsTableWrapperLeft.RefreshWithTable();
            _paramsTableWrapperRight.RefreshWithTable();
            _paramsTable.RefreshWithTable();
            _layoutPassCountdown--;
        }

        private void OnEnable()
        {
            // Each enable restarts the countdown, giving three more late-frame layout passes.
            _layoutPassCountdown = 2;
        }
    }
}
