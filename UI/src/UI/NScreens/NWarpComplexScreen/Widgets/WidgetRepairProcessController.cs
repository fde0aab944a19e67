/*
 * Shows a running unit repair: each frame Update reads the shared clock against the repair's
 * timeline start and stop times to fill the progress bar and write the time left, and calls the
 * stored cost getter again so the premium button's price follows the remaining time. SetTimeline
 * must come first for the bar to move. The boost button opens the speed-up screen for the same
 * repair, while the premium button only raises OnInstantBoostAction for the owner to act on.
 */
using System;
using Core.Utilities.Extensions;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using UI.Helpers;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.Widgets
{
    public class WidgetRepairProcessController : MonoBehaviour
    {
        [SerializeField] private NLocalizedButton _buttonBoosts;
        [SerializeField] private NProgressBar _repairingProgressBar;
        [SerializeField] private WidgetButtonPremium _widgetButtonPremium;

        public event Action OnInstantBoostAction;

        private UnitRepair _repairProcess;
        /// <summary>
        /// Kept as a getter rather than a number so Update can re-ask for the cost every frame.
        /// </summary>
        private Func<uint> _speedUpCostGetter;

        public void SetTimeline(UnitRepair repairProcess)
        {
            _repairProcess = repairProcess;
        }

        public void UpdateInstantBoostRepairCost(Func<uint> instantSpeedUpCost, bool instantly)
        {
            _speedUpCostGetter = instantSpeedUpCost;
            // The cost is applied once here so the button has a price before the next frame runs.
            _widgetButtonPremium.SetCost(_speedUpCostGetter());
        }

        public Transform GetProgressBarPivot()
        {
            return _repairingProgressBar.Label.transform;
        }
        
        void Awake()
        {
            _buttonBoosts.onClick.AddIfNotPresent(OnButtonBoostsClick);
            _buttonBoosts.Setup("hudmenu_boost");
            _widgetButtonPremium.OnButtonClickAction += OnButtonRepairInstantlyClick;
            _widgetButtonPremium.gameObject.SetActive(false);
        }

        void Update()
        {
            // With no repair set the bar stays at its last value. A complete repair is drawn from
            // its timeline too, so one finished at once (its stop time moved to then) shows as done.
            if (_repairProcess == null)
            {
                return;
            }
            
            DateTime timeNow = SharedTime.Instance.Now;
            DateTime startTime = _repairProcess.Timeline.StartTime;
            DateTime endTime = _repairProcess.Timeline.StopTime;
            // Elapsed share of the timeline, e.g. start 10:00, stop 10:10, now 10:04 gives 240000
            // / 600000 = 0.4. It is not clamped here, so after the stop time it goes past 1 and
            // the time left turns negative.
            double factor = (timeNow - startTime).TotalMilliseconds / (endTime - startTime).TotalMilliseconds;
            TimeSpan timeLeft = endTime - timeNow;
            _repairingProgressBar.value = (float) factor;
            _repairingProgressBar.Label.text = TimeFormatHelper.ApplyFormatTime(timeLeft, NFormatHelperEnums.ValueFormatTime.Process);
            
            if (_speedUpCostGetter != null)
            {
                _widgetButtonPremium.SetCost(_speedUpCostGetter());
            }
        }

        private void OnButtonBoostsClick()
        {
            // Hands both the repair and its timeline to the speed-up screen.
            ShowUIScreen.ShowSpeedUpScreen(_repairProcess, _repairProcess.Timeline);
        }

        private void OnButtonRepairInstantlyClick()
        {
            OnInstantBoostAction?.Invoke();
        }
    }
}
