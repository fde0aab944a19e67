/*
 * Builds the panel for starting a repair: the owner pushes resources, volume, power, event points,
 * repair time and instant repair cost into child widgets, and the two buttons only raise
 * OnRepairAction or OnInstantRepairAction for the owner to handle. Each Update method takes an
 * instantly flag that picks between setting the value at once and animating to it, so the first
 * fill can snap while later changes animate.
 */
using System;
using QUATELOR.Localization;
using Core.Utilities.Extensions;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UI.NWidgets.V2;
using UnityEngine;
using EventType = SA.Shared.Logic.Parameters.EventType;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NScreens.NWarpComplexScreen.Widgets
{
    public class WidgetRepairStarter : MonoBehaviour
    {
        [SerializeField] private NWidgetCommonResources _widgetResources;
        [SerializeField] private NWidgetPowerVolume _widgetVolume;
        [SerializeField] private NWidgetPowerVolume _widgetPower;
        [SerializeField] private NWidgetPowerVolume _widgetEventPoints;
        [SerializeField] private NValueButton _buttonRepair;
        [SerializeField] private WidgetButtonPremium _buttonInstantRepair;

        public event Action OnRepairAction;
        public event Action OnInstantRepairAction;

        void Awake()
        {
            _buttonRepair.onClick.AddIfNotPresent(OnButtonRepairClick);
            _buttonInstantRepair.OnButtonClickAction += OnButtonRepairInstantlyClick;
            // The instant repair button starts hidden.
            _buttonInstantRepair.gameObject.SetActive(false);
        }

        /// <summary>
        /// An int volume is widened to long for the widget.
        /// </summary>
        public void UpdateVolume(int value, bool instantly)
        {
            if (instantly)
            {
                _widgetVolume.SetupLongValue(value);
            }
            else
            {
                _widgetVolume.AnimateValue(value);
            }
        }

        public void UpdatePower(long value, bool instantly)
        {
            if (instantly)
            {
                _widgetPower.SetupLongValue(value);
            }
            else
            {
                _widgetPower.AnimateValue(value);
            }
        }

        public void UpdateEventPoints(Resources resourcesToBeSpent, bool instantly)
        {
            // The event points widget is shown only while the RepairCapsules event is available;
            // otherwise it is hidden and left at its old value.
            bool eventAvailable = EventsHelper.IsEventAvailable(EventType.RepairCapsules);
            _widgetEventPoints.gameObject.SetActive(eventAvailable);
            if (!eventAvailable)
                return;

            // Points are derived from the resources the repair would spend, so they must be
            // refreshed whenever that cost changes.
            long repairPoints = EventsHelper.GetRepairEventPoints(resourcesToBeSpent);
            if (instantly)
            {
                _widgetEventPoints.SetValue(repairPoints);
            }
            else
            {
                _widgetEventPoints.AnimateValue(repairPoints);
            }
        }

        public void UpdateRepairTime(float time)
        {
            // Zero or negative time shows "-", e.g. 0 gives "-" and 90 gives a formatted duration.
            _buttonRepair.ValueLabel.text = time > 0
                ? TimeFormatHelper.ApplyFormatTime(time, NFormatHelperEnums.ValueFormatTime.Process)
                : "-";
        }

        public void UpdateInstantRepairCost(uint value, bool instantly)
        {
            // A cost of 0 deactivates the button but the cost is still written below, so the shown
            // number stays in step with the state.
            if (value == 0)
            {
                _buttonInstantRepair.Deactivate();
            }
            else
            {
                _buttonInstantRepair.Activate();
            }

            if (instantly)
            {
                _buttonInstantRepair.SetCost(value);
            }
            else
            {
                _buttonInstantRepair.AnimateCost(value);
            }
        }

        public void UpdateResources(Resources resources, bool instantly)
        {
            _widgetResources.UpdateResources(resources, instantly);
        }

        private void OnButtonRepairClick()
        {
            OnRepairAction?.Invoke();
        }

        private void OnButtonRepairInstantlyClick()
        {
            OnInstantRepairAction?.Invoke();
        }
    }
}
