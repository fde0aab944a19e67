/*
 * Header alert that shows the time left until the nearest incoming attack flight and opens the
 * fleet flight screen when pressed. The view model's OnStateChanged drives RefreshState, which
 * toggles the border animation and the label. The timelines system's discrete ticks keep the
 * countdown text current between state changes.
 */
using SA.Common;
using SA.Shared.Logic.Transferable;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NMccScreen.Model;
using QUATELOR.Widgets.Labels;
using UI.Helpers;
using UnityEngine;
using Core;
using Core.Utilities.Extensions;

namespace UI.NStandalones.Header
{
    public class AlarmView : ViewBase<AlarmViewModel, AlarmViewParams>
    {
        [SerializeField] private NLabel _timelineLabel;
        [SerializeField] private QUATELOR.Widgets.Buttons.NBaseButton _alarmButton;
        [SerializeField] private Animator _borderAnimator;

        protected override void OnActivated(bool instantly)
        {
            RefreshState();
        }

        private void RefreshState()
        {
            // The border animation and countdown are shown only while the view model has a closest
            // flight; otherwise the label shows a zero time span.
            var showTimeline = ViewModel.ClosestFlight != null;
            _borderAnimator.SetBool("IsShown", showTimeline);

            if (!showTimeline)
            {
                _timelineLabel.text = TimeFormatHelper.ApplyFormatTime(default(System.TimeSpan),
                                                                       QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatTime.Process);
                return;
            }

            TimelinesUpdated();
        }

        protected override void Subscribe()
        {
            // AddIfNotPresent keeps repeated subscriptions from attaching the click handler twice;
            // Unsubscribe removes the same handlers.
            _alarmButton.onClick.AddIfNotPresent(AlarmButtonClicked);
            ViewModel.OnStateChanged += StateChanged;

            GameClient.Instance.DiscreteUpdateTimelinesSystem.Subscribe(TimelinesUpdated);
        }

        protected override void Unsubscribe()
        {
            _alarmButton.onClick.RemoveIfPresent(AlarmButtonClicked);
            ViewModel.OnStateChanged -= StateChanged;

            GameClient.Instance.DiscreteUpdateTimelinesSystem.Unsubscribe(TimelinesUpdated);
        }

        private void AlarmButtonClicked()
        {
            ShowUIScreen.ShowFleetFlightScreen( true );
        }

        private void TimelinesUpdated()
        {
            // Ticks can arrive while no flight is tracked; the label then keeps the zero time set
            // by RefreshState.
            if (ViewModel.ClosestFlight == null)
            {
                return;
            }

            _timelineLabel.text = TimeFormatHelper.ApplyFormatTime(ViewModel.RemainingTime,
                                  QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatTime.Process);
        }

        private void StateChanged()
        {
            RefreshState();
        }
    }
}
