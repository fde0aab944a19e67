/*
 * Displays the unit info panel: labels for name, engine and weapon, plus stat widgets for power,
 * event points, damage, armour, speed, volume, fuel and cargo. All of them are filled from
 * UnitInfoViewModel whenever it raises ValuesUpdated. Callers pick a unit with SetUnit, which sets
 * up the view model again with the new id, and change the group size with SetCount. The widget
 * initializes and activates itself in its own Awake rather than waiting for an owner.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using UI.Helpers;
using UI.NScreens.ShipyardScreen.States;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class UnitInfoWidget : ViewBase<UnitInfoViewModel, ViewParams<string>>
    {
        [SerializeField]
        QUATELORLabelLocale _unitNameLabel;
        [SerializeField]
        QUATELORLabelLocale _unitEngineLabel;
        [SerializeField]
        QUATELORLabelLocale _unitWeaponLabel;

        [SerializeField]
        NWidgetPowerVolume _powerWidget;
        [SerializeField]
        NWidgetPowerVolume _damageWidget;
        [SerializeField]
        NWidgetPowerVolume _armorWidget;
        [SerializeField]
        NWidgetPowerVolume _speedWidget;
        [SerializeField]
        NWidgetPowerVolume _volumeWidget;
        [SerializeField]
        NWidgetPowerVolume _fuelWidget;
        [SerializeField]
        NWidgetPowerVolume _cargoWidget;
        [SerializeField]
        NWidgetPowerVolume _eventPointsWidget;
        [SerializeField]
        UITable _baseItemsTable;
        [SerializeField]
        UITable _additionalItemsTable;

        public void SetUnit(string unitId)
        {
            // Each call builds new parameters, so the view model looks up the unit again and
            // resets its count to one.
            ViewModel.Setup(new ViewParams<string>(unitId));
        }

        public void SetCount(int count)
        {
            ViewModel.SetCount(count);
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            ViewModel.ValuesUpdated += UpdateWidgetValues;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            ViewModel.ValuesUpdated -= UpdateWidgetValues;
        }

        void UpdateWidgetValues()
        {
            // Labels receive ids rather than text.
            _unitNameLabel.Id = ViewModel.Name;
            _unitEngineLabel.Id = ViewModel.Engine;
            _unitWeaponLabel.Id = ViewModel.Weapon;

            // Power stays visible even at zero. Other stats hide when zero or negative, so a unit
            // with fuel 0 loses its fuel row.
            SetWidgetValue(_powerWidget, ViewModel.Power, true);
            SetWidgetValue(_eventPointsWidget, ViewModel.EventPoints);
            SetWidgetValue(_damageWidget, ViewModel.Damage);
            SetWidgetValue(_armorWidget, ViewModel.Hp);
            SetWidgetValue(_speedWidget, ViewModel.Speed);
            SetWidgetValue(_volumeWidget, ViewModel.Units);
            SetWidgetValue(_fuelWidget, ViewModel.Fuel);
            SetWidgetValue(_cargoWidget, ViewModel.Capacity);
            UpdateVisibility();
        }

        void UpdateVisibility()
        {
            // Both tables are repositioned after rows are shown or hidden, so hidden rows leave no
            // gaps.
            _baseItemsTable.Reposition();
            _additionalItemsTable.Reposition();
        }

        void SetWidgetValue(NWidgetPowerVolume widget, long value, bool showZero = false)
        {
            // The value is still passed to the widget when it is hidden.
            widget.gameObject.SetActive(value > 0 || showZero);
            widget.SetupLongValue(value);
        }

        void Awake()
        {
            Initialize();
            Activate();
        }
    }
}
