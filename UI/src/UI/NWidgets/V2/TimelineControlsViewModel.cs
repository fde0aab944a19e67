/*
 * Tracks one TimelineEntity for the controls view. On each discrete timelines update it either
 * marks the timeline completed once and raises OnTimelineCompleted, or refreshes RemainingTime and
 * InstantCost and raises OnTimelineChanged. TimelineHasBeenCompleted latches, so completion fires
 * once and later updates are ignored until OnSetup resets the flag. Instant finish goes through
 * TimelineHelper, with success and failure relayed as events, while speed-up calls the handler
 * supplied in ViewParams.
 */
using Client.Monitors;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using Client.Helpers;
using Client.Extensions;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using System;

namespace UI.NWidgets.V2
{
    public class TimelineControlsViewModel : ViewModelBase<TimelineControlsViewParams, EventsMonitor>
    {
        #region Events

        public event Action OnTimelineChanged;
        public event Action OnTimelineCompleted;
        public event Action<BoostableEntityType> OnInstantFinished;
        public event Action<VoidResult, BoostableEntityType> OnInstantFinishFailed;

        #endregion

        #region Properties

        public TimelineEntity TimelineEntity => ViewParams.TimelineEntity;

        public SpeedUpParams.Sufs ProcessType => ViewParams.ProcessType;

        private TimelinesModule TimelinesModule => Model.User.Timelines;

        public TimeSpan RemainingTime { get; private set; }

        public uint InstantCost { get; private set; }

        public bool TimelineHasBeenCompleted { get; private set; }

        /// <summary>
        /// Read live from the entity, whereas TimelineHasBeenCompleted changes only on the next
        /// update.
        /// </summary>
        public bool IsTimelineComplete => TimelineEntity.IsComplete();

        #endregion

        #region Methods

        public void TryFinishTimeline()
        {
            // Both are checked because the timeline can finish before the next update sets the
            // latch.
            if (TimelineHasBeenCompleted || IsTimelineComplete)
                return;

            TimelineHelper.InstantFinish(ViewParams.TimelineEntity, ViewParams.ProcessType, entityType =>
            {
                OnInstantFinished.SafeInvoke(entityType);
            }, (result, entityType) =>
            {
                OnInstantFinishFailed.SafeInvoke(result, entityType);
            });
        }

        public void TrySpeedupProcess()
        {
            if (TimelineHasBeenCompleted || IsTimelineComplete)
                return;

            ViewParams.SpeedUpHandler.SafeInvoke();
        }


        #endregion

        #region ViewModelBase

        protected override void OnSetup()
        {
            // Clears the latch so that a re-setup starts fresh, then fills RemainingTime and
            // InstantCost right away so the view has values before the first tick.
            TimelineHasBeenCompleted = false;

            TimelineUpdate();
        }

        protected override void Subscribe()
        {
            GameClient.Instance.DiscreteUpdateTimelinesSystem.Subscribe(TimelineUpdate);
        }

        protected override void Unsubscribe()
        {
            GameClient.Instance.DiscreteUpdateTimelinesSystem.Unsubscribe(TimelineUpdate);
        }

        #endregion

        #region Private Methods

        private void TimelineUpdate()
        {
            if (TimelineHasBeenCompleted)
                return;

            if (IsTimelineComplete)
            {
                TimelineHasBeenCompleted = true;

                OnTimelineCompleted.SafeInvoke();

                return;
            }

            // RemainingTime must be set first, because GetInstantCost reads it. For example, 90
            // seconds remaining leads to CalculateSpeedUpCost(90f, process type name).
            RemainingTime = TimelineEntity.RemainingTime;
            InstantCost = GetInstantCost();

            OnTimelineChanged.SafeInvoke();
        }

        private uint GetInstantCost()
        {
            // The process type is passed by its enum name, and the remaining time as whole and
            // fractional seconds in a float.
            return TimelinesModule.CalculateSpeedUpCost((float)RemainingTime.TotalSeconds, ViewParams.ProcessType.ToString());
        }

        #endregion
    }
}
