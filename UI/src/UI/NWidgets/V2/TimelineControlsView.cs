/*
 * Drives the controls for a running timeline: a progress bar with the remaining time, a speed-up
 * button, and a premium instant-finish button showing its cost. The view mirrors its view model:
 * OnTimelineChanged triggers Refresh, OnTimelineCompleted zeroes and disables the premium button,
 * and instant-finish results are re-raised as this view's own events. A separate discrete progress
 * system updates only the bar fill between timeline updates. Button presses call into the view
 * model, which decides whether the action runs.
 */
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Utilities;
using UI.Helpers;
using UnityEngine;
using Core.Utilities.Extensions;

namespace UI.NWidgets.V2
{
    public class TimelineControlsView : ViewBase<TimelineControlsViewModel, TimelineControlsViewParams>
    {
        #region Events

        public event System.Action OnTimelineCompleted;
        public event System.Action<BoostableEntityType> OnInstantFinished;
        public event System.Action<VoidResult, BoostableEntityType> OnInstantFinishFailed;

        #endregion

        #region Inspector

        [SerializeField]
        private NLocalizedButton _speedUpButton;

        [SerializeField]
        private WidgetButtonPremium _instantFinishButton;

        [SerializeField]
        private NProgressBar _timelineProgressBar;

        #endregion

        #region ViewBase

        protected override void OnActivated(bool instantly)
        {
            // ViewParams.ShowPremium decides, on activation, whether the instant-finish button is
            // visible at all.
            _instantFinishButton.gameObject.SetActive(this.ViewParams.ShowPremium);
        }

        protected override void OnSetup(bool immediateSetup)
        {
            // If the timeline had already finished by setup time, the finished state is drawn
            // directly; otherwise the current values are drawn.
            if (this.ViewModel.TimelineHasBeenCompleted)
                TimelineCompleted();
            else
                Refresh();
        }

        protected override void Subscribe()
        {
            this.ViewModel.OnTimelineChanged += TimelineChanged;
            this.ViewModel.OnTimelineCompleted += TimelineCompleted;
            this.ViewModel.OnInstantFinished += InstantFinished;
            this.ViewModel.OnInstantFinishFailed += InstantFinishFailed;

            _speedUpButton.onClick.AddIfNotPresent(SpeedUpButtonPressed);
            _instantFinishButton.OnButtonClickAction += InstantFinishButtonPressed;

            // This subscription only moves the bar fill. Text and cost come from the view model's
            // OnTimelineChanged.
            GameClient.Instance.DiscreteUpdateTimelineProgressSystem.Subscribe(TimelineProgressChanged);
        }

        protected override void Unsubscribe()
        {
            this.ViewModel.OnTimelineChanged -= TimelineChanged;
            this.ViewModel.OnTimelineCompleted -= TimelineCompleted;
            this.ViewModel.OnInstantFinished -= InstantFinished;
            this.ViewModel.OnInstantFinishFailed -= InstantFinishFailed;

            _speedUpButton.onClick.RemoveIfPresent(SpeedUpButtonPressed);
            _instantFinishButton.OnButtonClickAction -= InstantFinishButtonPressed;

            GameClient.Instance.DiscreteUpdateTimelineProgressSystem.Unsubscribe(TimelineProgressChanged);
        }

        #endregion

        #region Methods

        private void Refresh()
        {
            // Keeps a later refresh from re-enabling the button or redrawing over the finished
            // state.
            if (this.ViewModel.TimelineHasBeenCompleted)
                return;

            var remainingTime = this.ViewModel.TimelineEntity.RemainingTime;

            // Activate returns early when the button is already active, so calling it on every
            // refresh is harmless.
            _instantFinishButton.Activate();
            _instantFinishButton.SetCost(this.ViewModel.InstantCost);
            // Sets the remaining-time text and the fill together; TimelineProgressChanged updates
            // only the fill.
            _timelineProgressBar.SetValueTo(remainingTime.ProcessTimeToString(), this.ViewModel.TimelineEntity.Progress);
        }

        #endregion

        #region Handlers

        private void TimelineCompleted()
        {
            // Shows a zero cost, disables the button and empties the bar with a zero time before
            // notifying listeners.
            _instantFinishButton.SetCost(0);
            _instantFinishButton.Deactivate();
            _timelineProgressBar.SetValueTo(System.TimeSpan.Zero.ProcessTimeToString(), 0);

            OnTimelineCompleted.SafeInvoke();
        }

        private void InstantFinished(BoostableEntityType entityType)
        {
            // Redraws before listeners are notified, so they see the updated widget.
            Refresh();

            OnInstantFinished.SafeInvoke(entityType);
        }

        private void InstantFinishFailed(VoidResult result, BoostableEntityType entityType)
        {
            OnInstantFinishFailed.SafeInvoke(result, entityType);
        }

        private void TimelineChanged()
        {
            Refresh();
        }

        private void TimelineProgressChanged()
        {
            // Only the fill is updated; the time text waits for the next TimelineChanged.
            _timelineProgressBar.SetValueTo(this.ViewModel.TimelineEntity.Progress);
        }

        private void InstantFinishButtonPressed()
        {
            this.ViewModel.TryFinishTimeline();
        }

        private void SpeedUpButtonPressed()
        {
            this.ViewModel.TrySpeedupProcess();
        }

        #endregion
    }
}
